using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("OperatorRounds.xaml")]
    public partial class OperatorRounds : ContentPage
    {
    }
}
