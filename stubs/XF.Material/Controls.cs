// Stand-in for XF.Material.Forms.UI controls: MaterialButton (a Button), MaterialChip (a ContentView showing its text
// in a Label) and the MaterialTextFieldInputType enum.
using Xamarin.Forms;

namespace XF.Material.Forms.UI
{
    public enum MaterialTextFieldInputType
    {
        Default, Chat, Date, Email, Numeric, NumericPassword, Password, Plain, Telephone, Text, Time, Url, Choice,
        SingleImmediateChoice, CommandChoice
    }

    /// <summary>
    /// AllCaps and LetterSpacing are only stored; nothing here turns the text to capitals, which
    /// XF.Material's button does when AllCaps is true.
    /// </summary>
    public class MaterialButton : Button
    {
        public static readonly BindableProperty AllCapsProperty = BindableProperty.Create(nameof(AllCaps), typeof(bool), typeof(MaterialButton), true);
        public static readonly BindableProperty LetterSpacingProperty = BindableProperty.Create(nameof(LetterSpacing), typeof(double), typeof(MaterialButton), 1.25);

        public bool AllCaps { get => (bool)GetValue(AllCapsProperty); set => SetValue(AllCapsProperty, value); }
        public double LetterSpacing { get => (double)GetValue(LetterSpacingProperty); set => SetValue(LetterSpacingProperty, value); }
    }

    /// <summary>
    /// Only Text, TextColor and FontFamily reach the screen, through the inner Label; XF.Material's
    /// chip also has images and a rounded background, which have no counterpart here.
    /// </summary>
    public class MaterialChip : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MaterialChip), null,
            propertyChanged: (b, o, n) => ((MaterialChip)b).label.Text = (string)n);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(MaterialChip), Color.Default,
            propertyChanged: (b, o, n) => ((MaterialChip)b).label.TextColor = (Color)n);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(MaterialChip), null,
            propertyChanged: (b, o, n) => ((MaterialChip)b).label.FontFamily = (string)n);

        readonly Label label = new Label();

        public MaterialChip()
        {
            Content = label;
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    }
}
