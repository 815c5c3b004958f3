// Stand-in for Xamarin.Forms.PancakeView: a ContentView with corners, a border, a shadow and a background gradient.
using Xamarin.Forms;

namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// The corner, border, shadow and gradient values are only stored as bindable properties, and
    /// nothing is drawn with them. The library's renderers paint them as the view's background.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(PancakeView), 0.0);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(PancakeView), 0.0);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PancakeView), Color.Default);
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(PancakeView), false);
        public static readonly BindableProperty BackgroundGradientAngleProperty = BindableProperty.Create(nameof(BackgroundGradientAngle), typeof(int), typeof(PancakeView), 0);
        public static readonly BindableProperty BackgroundGradientStartPointProperty = BindableProperty.Create(nameof(BackgroundGradientStartPoint), typeof(Point), typeof(PancakeView), new Point(0, 0));
        public static readonly BindableProperty BackgroundGradientEndPointProperty = BindableProperty.Create(nameof(BackgroundGradientEndPoint), typeof(Point), typeof(PancakeView), new Point(1, 0));

        public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public int BackgroundGradientAngle { get => (int)GetValue(BackgroundGradientAngleProperty); set => SetValue(BackgroundGradientAngleProperty, value); }
        public Point BackgroundGradientStartPoint { get => (Point)GetValue(BackgroundGradientStartPointProperty); set => SetValue(BackgroundGradientStartPointProperty, value); }
        public Point BackgroundGradientEndPoint { get => (Point)GetValue(BackgroundGradientEndPointProperty); set => SetValue(BackgroundGradientEndPointProperty, value); }
    }
}
