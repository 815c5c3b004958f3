/*
 * Banner view that shows a fixed message telling the user the device has no internet connection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionView : StackLayout
    {
        public ConnectionView()
        {
            InitializeComponent();
            text.Text = "Device is not connected to internet, Please check your internet connection.";
        }
    }
}
