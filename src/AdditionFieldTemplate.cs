// Item template of a PSI page's additional-fields list (the HTML table of `others` in an AutoWebView), as the code-built screens of PSITank and PSIVessel use it.
using Xamarin.Forms;
using ZalmeDex.CustomControl;

namespace ZalmeDex
{
    public class AdditionFieldTemplate
    {
        public Page root;

        public object LoadDataTemplate()
        {
            var htmlSource = new HtmlWebViewSource();
            // Each list item is itself the HTML string, so the source binds to the whole item.
            htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("."));
            var grid = new Grid();
            grid.Children.Add(new AutoWebView { Source = htmlSource });
            return new ViewCell { View = grid };
        }
    }
}
