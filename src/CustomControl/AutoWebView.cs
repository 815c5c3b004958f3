/*
 * A WebView subclass with no added members, distinct only by type.
 */
using Xamarin.Forms;

namespace ZalmeDex.CustomControl
{
    public class AutoWebView : WebView
    {
    }
}
