/*
 * Declares a public class with no members, state or behavior.
 */
namespace DevExpress.XamarinForms.Editors
{
    public class Item
    {
    }
}
