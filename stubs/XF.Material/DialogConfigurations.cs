// Stand-in for XF.Material.Forms.UI.Dialogs.Configurations: the looks of the Material dialogs (kept, not drawn).
using Xamarin.Forms;
using XF.Material.Forms.UI;

namespace XF.Material.Forms.UI.Dialogs.Configurations
{
    public class BaseMaterialDialogConfiguration
    {
        public Color BackgroundColor { get; set; }
        public Color TintColor { get; set; }
        public Color ScrimColor { get; set; }
        public float CornerRadius { get; set; } = 2;
    }

    public class MaterialAlertDialogConfiguration : BaseMaterialDialogConfiguration
    {
        public Color TitleTextColor { get; set; }
        public Color MessageTextColor { get; set; }
        public bool ButtonAllCaps { get; set; } = true;
    }

    public class MaterialConfirmationDialogConfiguration : MaterialAlertDialogConfiguration
    {
        public Color TextColor { get; set; }
        public Color ControlSelectedColor { get; set; }
        public Color ControlUnselectedColor { get; set; }
    }

    public class MaterialSimpleDialogConfiguration : MaterialAlertDialogConfiguration
    {
        public Color TextColor { get; set; }
    }

    public class MaterialInputDialogConfiguration : MaterialAlertDialogConfiguration
    {
        public Color InputTextColor { get; set; }
        public Color InputPlaceholderColor { get; set; }
        public MaterialTextFieldInputType InputType { get; set; }
    }

    public class MaterialLoadingDialogConfiguration : BaseMaterialDialogConfiguration
    {
        public Color MessageTextColor { get; set; }
    }

    public class MaterialSnackbarConfiguration : BaseMaterialDialogConfiguration
    {
        public Color MessageTextColor { get; set; }
        public bool ButtonAllCaps { get; set; } = true;
    }
}
