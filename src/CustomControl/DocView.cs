/*
 * A WebView driven by a string Uri. Each change to Uri replaces Source with a URL source built
 * from the new string.
 */
using Xamarin.Forms;

namespace ZalmeDex.CustomControl
{
    public class DocView : WebView
    {
        /// <summary>
        /// Setting Uri back to null still assigns a source, whose Url is null.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(DocView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((DocView)bindable).Source = new UrlWebViewSource { Url = (string)newValue });

        public string Uri { get { return (string)GetValue(UriProperty); } set { SetValue(UriProperty, value); } }
    }
}
