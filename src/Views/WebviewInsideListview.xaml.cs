/*
 * Shows a list of strings through the webViewMultipleEffects control, using the list passed to the
 * constructor as its items source.
 */
using System.Collections.Generic;
using ZalmeDex.CustomControl;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.Net.Mime.MediaTypeNames;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebviewInsideListview : StackLayout
    {
        List<string> Previousdata = new List<string>();
        public WebviewInsideListview(List<string> data)
        {
            InitializeComponent();
            Previousdata =new List<string>();
            // Only a reference is assigned, so later changes to the caller's list object show up
            // in this field.
            this.Previousdata = data;  
            webViewMultipleEffects.ItemsSource = (Previousdata);

        }
    }
}
