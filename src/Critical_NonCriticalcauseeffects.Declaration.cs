using Xamarin.Forms;

namespace ZalmeDex
{
    public partial class Critical_NonCriticalcauseeffects : ContentPage
    {
    }
}
