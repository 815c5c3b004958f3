/*
 * A ViewCell holding a bindable SelectedBackgroundColor, which defaults to Color.Default. This
 * class only stores the value and never paints with it.
 */
using Xamarin.Forms;

namespace ZalmeDex.CustomControl
{
    public class CustomViewcell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(CustomViewcell), Color.Default);

        public Color SelectedBackgroundColor { get { return (Color)GetValue(SelectedBackgroundColorProperty); } set { SetValue(SelectedBackgroundColorProperty, value); } }
    }
}
