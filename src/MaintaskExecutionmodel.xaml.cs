/*
 * Code-behind for a Xamarin.Forms view whose layout is compiled from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintaskExecutionmodel : ContentView
    {
        public MaintaskExecutionmodel()
        {
            // Builds the XAML-defined content, so it must run before any child element is used.
            InitializeComponent();
        }
    }
}
