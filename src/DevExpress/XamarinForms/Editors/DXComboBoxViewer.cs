/*
 * Declares an empty content view that adds no members to ContentView.
 */
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Editors
{
    public class DXComboBoxViewer : ContentView
    {
    }
}
