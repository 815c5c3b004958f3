// Stand-in for Sharpnado.MaterialFrame: a Frame with a Material theme, an elevation and a light-theme background.
using Xamarin.Forms;

namespace Sharpnado.MaterialFrame
{
    /// <summary>
    /// Theme, Elevation and LightThemeBackgroundColor are only stored in this class; nothing here
    /// draws the shadows or themes that Sharpnado's renderers produce.
    /// </summary>
    public class MaterialFrame : Frame
    {
        public enum Theme { Light, Dark, Acrylic, AcrylicBlur }

        public static readonly BindableProperty MaterialThemeProperty = BindableProperty.Create(nameof(MaterialTheme), typeof(Theme), typeof(MaterialFrame), Theme.Light);
        public static readonly BindableProperty ElevationProperty = BindableProperty.Create(nameof(Elevation), typeof(int), typeof(MaterialFrame), 2);
        public static readonly BindableProperty LightThemeBackgroundColorProperty = BindableProperty.Create(nameof(LightThemeBackgroundColor), typeof(Color), typeof(MaterialFrame), Color.White);

        public Theme MaterialTheme { get => (Theme)GetValue(MaterialThemeProperty); set => SetValue(MaterialThemeProperty, value); }
        public int Elevation { get => (int)GetValue(ElevationProperty); set => SetValue(ElevationProperty, value); }
        public Color LightThemeBackgroundColor { get => (Color)GetValue(LightThemeBackgroundColorProperty); set => SetValue(LightThemeBackgroundColorProperty, value); }
    }
}
