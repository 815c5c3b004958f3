// Stand-in for DLToolkit.Forms.Controls.FlowListView: a ListView whose FlowItemsSource items are shown with FlowColumnTemplate.
// On the text screen each item is its own row, so `item NAME N` taps item N (the view of its column template) rather than a
// row of FlowColumnCount items.
using System.Collections;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).ItemsSource = (IList)n);
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).ItemTemplate = (DataTemplate)n);
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int?), typeof(FlowListView), null);

        public IList FlowItemsSource { get => (IList)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }
        public int? FlowColumnCount { get => (int?)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }
    }
}
