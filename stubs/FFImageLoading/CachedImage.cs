// Stand-in for FFImageLoading.Forms: CachedImage is shown as an Image (its Source follows the image's BindingContext,
// which the app reads in its tap handlers), plus the FFImageLoading namespaces the app imports.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }
    }
}

namespace FFImageLoading { class NamespacePlaceholder { } }
namespace FFImageLoading.Work { class NamespacePlaceholder { } }
namespace FFImageLoading.Transformations { class NamespacePlaceholder { } }
