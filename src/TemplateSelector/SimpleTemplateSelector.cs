/*
 * Picks a row template per list item: a RoundItem gets a MyViewCell template, built on first use
 * and then reused.
 */
using ZalmeDex.Models;
using Xamarin.Forms;

namespace ZalmeDex.TemplateSelector
{
    public class SimpleTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _itemCTemplate;




        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {

            if (item is RoundItem)
            {
                return _itemCTemplate ?? (_itemCTemplate = new DataTemplate(typeof(MyViewCell)));
            }
          


            // Any item that is not a RoundItem gets no template from this selector.
            return null;
        }
    }

}
