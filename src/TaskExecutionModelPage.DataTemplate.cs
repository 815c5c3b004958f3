/*
 * Builds the item template for an image collection on the task execution page, and defines a small
 * name-and-ID pair type. Each time the template is applied it creates a new cached image that
 * fills its absolute-layout parent and uses the bound item as its source. A double-tap recognizer
 * on each image routes to ImageHandle_Tapped on this page.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using RestSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms.PlatformConfiguration;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using XF.Material.Forms.UI.Dialogs;
using SQLite;

namespace ZalmeDex
{
    public partial class TaskExecutionModelPage : ContentPage, INotifyPropertyChanged
    {
        DataTemplate LoadDataTemplate()
        {

            // The lambda runs once per realized item, so every image gets its own recognizer and
            // view instance.
            DataTemplate cellTemplate = new DataTemplate(() =>
            {
                TapGestureRecognizer tapRecognizer = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 2
                };

                tapRecognizer.Tapped += ImageHandle_Tapped;

                CachedImage image = new CachedImage()
                {
                    DownsampleToViewSize = true,
                    HeightRequest = 100,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // With all flags set, the bounds are proportional: width and height of 1 fill the
                // parent, and position 1,1 anchors the view at the bottom-right.
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(image, new Rectangle(1, 1, 1, 1));
                // The "." path binds the whole item, so each collection element is itself the
                // image source.
                image.SetBinding(CachedImage.SourceProperty, new Binding("."));

                image.GestureRecognizers.Add(tapRecognizer);

                return image;
            });
            return cellTemplate;
        }

    }

    public class RadioItem
    {
        public string Name { get; set; }
        public int ID { get; set; }
    }
}
