/*
 * A StackLayout that builds one child view per item of a bound collection. It rebuilds all
 * children from scratch whenever the template, the source, or an observable source's contents
 * change. Changing ItemsSource moves the collection-changed subscription from the old collection
 * to the new one.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).ItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

        public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }
        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }

        void ItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // Unsubscribing the old collection stops it from triggering rebuilds of this view
            // after it is replaced.
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            Populate();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        void Populate()
        {
            // Clearing first means every rebuild starts empty, so a null source or template leaves
            // no children.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                // A DataTemplateSelector picks a template per item, while a plain template is used
                // for all items.
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                // A ViewCell template is unwrapped to its inner View, and any other content is
                // cast to View.
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }

    public class RepeaterDataTemplate : DataTemplate
    {
    }
}
