/*
 * Extends the Forms editor with four bindable properties. Setting Placeholder1 or
 * PlaceholderColor1 copies the new value straight into the built-in Placeholder or
 * PlaceholderColor, so bindings that target these properties still drive the normal placeholder.
 * IsExpandable and HasRoundedCorner only store a flag, and nothing in this class reads them.
 */
using Xamarin.Forms;

namespace ZalmeDex.Controls
{
    public class StandardEditor : Editor
    {
        /// <summary>
        /// The change callback fires only when the value actually changes, so a default of null on
        /// a fresh editor leaves the base Placeholder alone until something is assigned.
        /// </summary>
        public static readonly BindableProperty Placeholder1Property = BindableProperty.Create(nameof(Placeholder1), typeof(string), typeof(StandardEditor), null,
            propertyChanged: (bindable, oldValue, newValue) => ((StandardEditor)bindable).Placeholder = (string)newValue);
        public static readonly BindableProperty PlaceholderColor1Property = BindableProperty.Create(nameof(PlaceholderColor1), typeof(Color), typeof(StandardEditor), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((StandardEditor)bindable).PlaceholderColor = (Color)newValue);
        /// <summary>
        /// Both flags default to false, and changing them triggers no callback here.
        /// </summary>
        public static readonly BindableProperty IsExpandableProperty = BindableProperty.Create(nameof(IsExpandable), typeof(bool), typeof(StandardEditor), false);
        public static readonly BindableProperty HasRoundedCornerProperty = BindableProperty.Create(nameof(HasRoundedCorner), typeof(bool), typeof(StandardEditor), false);

        public string Placeholder1 { get { return (string)GetValue(Placeholder1Property); } set { SetValue(Placeholder1Property, value); } }
        public Color PlaceholderColor1 { get { return (Color)GetValue(PlaceholderColor1Property); } set { SetValue(PlaceholderColor1Property, value); } }
        public bool IsExpandable { get { return (bool)GetValue(IsExpandableProperty); } set { SetValue(IsExpandableProperty, value); } }
        public bool HasRoundedCorner { get { return (bool)GetValue(HasRoundedCornerProperty); } set { SetValue(HasRoundedCornerProperty, value); } }
    }
}
