/*
 * Shows a fixed no-internet message in a stack layout built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionViewForLoginView : StackLayout
    {
        public ConnectionViewForLoginView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the text element.
            text.Text = "Device is not connected to internet, Please check your internet connection.";
        }
    }
}
