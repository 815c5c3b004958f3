// Stand-in for Xamarin.Forms (headless object model): cells, ListView and CollectionView materialising one cell/view per item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public abstract class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Height { get; set; } = -1;

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler Tapped;

        protected virtual void OnAppearing() => Appearing?.Invoke(this, EventArgs.Empty);
        protected virtual void OnDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);
        protected virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
        public void SendAppearing() => OnAppearing();
        public void SendDisappearing() => OnDisappearing();
        public void SendTapped() { if (IsEnabled) OnTapped(); }
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TextCell), Color.Default);
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty DetailColorProperty = BindableProperty.Create(nameof(DetailColor), typeof(Color), typeof(TextCell), Color.Default);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TextCell), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TextCell), null);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
        public Color DetailColor { get => (Color)GetValue(DetailColorProperty); set => SetValue(DetailColorProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        protected override void OnTapped()
        {
            base.OnTapped();
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
        }
    }

    public class ImageCell : TextCell
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(ImageCell), null,
            propertyChanged: (b, o, n) => { if (n is ImageSource s) SetInheritedBindingContext(s, b.BindingContext); });
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        internal override IEnumerable<BindableObject> BindingChildren()
        {
            foreach (var c in base.BindingChildren()) yield return c;
            if (ImageSource != null) yield return ImageSource;
        }
    }

    public class SwitchCell : Cell
    {
        public static readonly BindableProperty OnProperty = BindableProperty.Create(nameof(On), typeof(bool), typeof(SwitchCell), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SwitchCell)b).OnChanged?.Invoke(b, new ToggledEventArgs((bool)n)));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SwitchCell), null);
        public static readonly BindableProperty OnColorProperty = BindableProperty.Create(nameof(OnColor), typeof(Color), typeof(SwitchCell), Color.Default);
        public bool On { get => (bool)GetValue(OnProperty); set => SetValue(OnProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color OnColor { get => (Color)GetValue(OnColorProperty); set => SetValue(OnColorProperty, value); }
        public event EventHandler<ToggledEventArgs> OnChanged;
    }

    public class EntryCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryCell), null, BindingMode.TwoWay);
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(EntryCell), null);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(EntryCell), null);
        public static readonly BindableProperty LabelColorProperty = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(EntryCell), Color.Default);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(EntryCell), Keyboard.Default);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(EntryCell), TextAlignment.Start);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color LabelColor { get => (Color)GetValue(LabelColorProperty); set => SetValue(LabelColorProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public event EventHandler Completed;
        public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View view;
        public View View
        {
            get => view;
            set
            {
                if (view == value) return;
                OnPropertyChanging();
                if (view != null) RemoveLogicalChild(view);
                view = value;
                if (view != null) AddLogicalChild(view);
                OnPropertyChanged();
            }
        }
        public override IReadOnlyList<Element> LogicalChildren => view == null ? new Element[0] : new Element[] { view };
    }

    // One materialised row of an items view: a group header or an item with its cell (ListView) or view (CollectionView).
    public sealed class ItemRow
    {
        internal ItemRow(object item, object group, bool isHeader, BindableObject visual) { Item = item; Group = group; IsHeader = isHeader; Visual = visual; }
        public object Item { get; }
        public object Group { get; }
        public bool IsHeader { get; }
        public BindableObject Visual { get; }
        public Cell Cell => Visual as Cell;
        public View View => Visual as View ?? (Visual as ViewCell)?.View;
    }

    // Implemented by the views whose items the text screen lists and taps (`item NAME N`).
    public interface IItemRows
    {
        IReadOnlyList<ItemRow> Rows { get; }
        void TapItem(int index);
    }

    // Keeps the rows of an items source up to date: regenerated (reusing the visual of an item still present) when the source,
    // the template or a collection raising CollectionChanged changes; built lazily when Rows is read.
    internal sealed class RowMaterializer
    {
        readonly Func<IEnumerable> source;
        readonly Func<bool> grouped;
        readonly Func<object, object, bool, BindableObject> create;
        readonly Action<BindableObject> discard;
        readonly List<INotifyCollectionChanged> watched = new List<INotifyCollectionChanged>();
        List<ItemRow> rows = new List<ItemRow>();
        bool dirty = true;
        public event Action Changed;

        public RowMaterializer(Func<IEnumerable> source, Func<bool> grouped, Func<object, object, bool, BindableObject> create, Action<BindableObject> discard)
        {
            this.source = source; this.grouped = grouped; this.create = create; this.discard = discard;
        }

        public void Invalidate(bool dropVisuals = false)
        {
            if (dropVisuals)
            {
                foreach (var r in rows) discard(r.Visual);
                rows = new List<ItemRow>();
            }
            dirty = true;
            Changed?.Invoke();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Invalidate();

        public IEnumerable<BindableObject> Existing => rows.Select(r => r.Visual).ToList();

        public IReadOnlyList<ItemRow> Rows
        {
            get
            {
                if (dirty) Build();
                return rows;
            }
        }

        void Build()
        {
            dirty = false;
            foreach (var w in watched) w.CollectionChanged -= OnCollectionChanged;
            watched.Clear();
            var old = new Dictionary<object, Queue<ItemRow>>(ReferenceEqualityComparer.Instance);
            foreach (var r in rows)
            {
                var key = (r.IsHeader ? r.Group : r.Item) ?? NullKey;
                if (!old.TryGetValue(key, out var q)) old[key] = q = new Queue<ItemRow>();
                q.Enqueue(r);
            }
            var list = new List<ItemRow>();
            var src = source();
            if (src is INotifyCollectionChanged ncc) { ncc.CollectionChanged += OnCollectionChanged; watched.Add(ncc); }
            if (src != null)
            {
                bool isGrouped = grouped();
                foreach (var entry in src.Cast<object>().ToList())
                {
                    if (!isGrouped) { list.Add(Take(old, entry, null, false)); continue; }
                    list.Add(Take(old, null, entry, true));
                    if (entry is INotifyCollectionChanged gc) { gc.CollectionChanged += OnCollectionChanged; watched.Add(gc); }
                    if (entry is IEnumerable items && !(entry is string))
                        foreach (var item in items.Cast<object>().ToList()) list.Add(Take(old, item, entry, false));
                }
            }
            foreach (var q in old.Values) foreach (var r in q) discard(r.Visual);
            rows = list;
        }

        static readonly object NullKey = new object();

        ItemRow Take(Dictionary<object, Queue<ItemRow>> old, object item, object group, bool header)
        {
            var key = (header ? group : item) ?? NullKey;
            if (old.TryGetValue(key, out var q))
            {
                while (q.Count > 0)
                {
                    var r = q.Dequeue();
                    if (r.IsHeader == header && (header || ReferenceEquals(r.Group, group))) return r;
                    discard(r.Visual);
                }
            }
            return new ItemRow(item, group, header, create(item, group, header));
        }
    }

    public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).OnItemTemplateChanged());

        internal ItemsView() { }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) { }
        protected virtual void OnItemTemplateChanged() { }
        protected abstract TVisual CreateDefault(object item);
        protected virtual void SetupContent(TVisual content, int index) { }
        protected virtual void UnhookContent(TVisual content) { }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item) : this(group, item, -1) { }
        public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) : this(selectedItem, -1) { }
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public sealed class ItemVisibilityEventArgs : EventArgs
    {
        public ItemVisibilityEventArgs(object item, int itemIndex) { Item = item; ItemIndex = itemIndex; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class ListView : ItemsView<Cell>, IItemRows
    {
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnRefreshCommandChanged((ICommand)o, (ICommand)n));
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnHeaderFooterChanged(o, n));
        /// <summary>
        /// HeaderTemplate and FooterTemplate have no change callback in this stub. Setting one of
        /// them after Header or Footer leaves the existing header or footer view as it is, until
        /// Header or Footer itself changes. Xamarin.Forms rebuilds the header or footer when its
        /// template changes.
        /// </summary>
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(ListView), null);
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnHeaderFooterChanged(o, n));
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(ListView), null);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).rows.Invalidate(true));
        public static readonly BindableProperty IsGroupingEnabledProperty = BindableProperty.Create(nameof(IsGroupingEnabled), typeof(bool), typeof(ListView), false,
            propertyChanged: (b, o, n) => ((ListView)b).rows.Invalidate(true));
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty RefreshControlColorProperty = BindableProperty.Create(nameof(RefreshControlColor), typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);

        readonly RowMaterializer rows;
        View headerView, footerView;

        public ListView() : this(ListViewCachingStrategy.RetainElement) { }

        public ListView(ListViewCachingStrategy strategy)
        {
            CachingStrategy = strategy;
            rows = new RowMaterializer(() => ItemsSource, () => IsGroupingEnabled, CreateRowVisual, DiscardRowVisual);
        }

        /// <summary>
        /// CachingStrategy is only stored and nothing in this stub reads it. Every row gets its own
        /// cell, and that cell is kept for as long as its item stays in the source. In
        /// Xamarin.Forms, RecycleElement and RecycleElementAndDataTemplate make ListView reuse
        /// cells as rows scroll.
        /// </summary>
        public ListViewCachingStrategy CachingStrategy { get; set; }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }

        void OnRefreshCommandChanged(ICommand o, ICommand n)
        {
            if (o != null) o.CanExecuteChanged -= RefreshCanExecuteChanged;
            if (n != null) n.CanExecuteChanged += RefreshCanExecuteChanged;
            RefreshCanExecuteChanged(this, EventArgs.Empty);
        }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public bool IsGroupingEnabled { get => (bool)GetValue(IsGroupingEnabledProperty); set => SetValue(IsGroupingEnabledProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public Color RefreshControlColor { get => (Color)GetValue(RefreshControlColorProperty); set => SetValue(RefreshControlColorProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public bool RefreshAllowed { get; private set; } = true;

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler Refreshing;
        /// <summary>
        /// Nothing in this stub raises Scrolled, because no scrolling takes place. Xamarin.Forms
        /// raises it as the platform list scrolls.
        /// </summary>
        public event EventHandler<ScrolledEventArgs> Scrolled;

        void RefreshCanExecuteChanged(object sender, EventArgs e) => RefreshAllowed = RefreshCommand?.CanExecute(null) ?? true;

        public virtual IReadOnlyList<ItemRow> Rows => rows.Rows;

        public View HeaderView => headerView;
        public View FooterView => footerView;

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) => rows.Invalidate();
        protected override void OnItemTemplateChanged() => rows.Invalidate(true);

        protected override Cell CreateDefault(object item) => new TextCell { Text = item?.ToString() };

        BindableObject CreateRowVisual(object item, object group, bool header)
        {
            Cell cell;
            if (header)
            {
                var ht = TemplateHelpers.Select(GroupHeaderTemplate, group, this);
                if (ht != null) cell = AsCell(ht.CreateContent());
                else cell = new TextCell { Text = GroupText(group) };
                cell.BindingContext = group;
            }
            else
            {
                var t = TemplateHelpers.Select(ItemTemplate, item, this);
                cell = t != null ? AsCell(t.CreateContent()) : CreateDefault(item);
                cell.BindingContext = item;
            }
            cell.Parent = this;
            if (!header) SetupContent(cell, -1);
            return cell;
        }

        static Cell AsCell(object content)
        {
            if (content is Cell c) return c;
            // A template whose content is a View is wrapped in a new ViewCell in this stub.
            // Xamarin.Forms expects a ListView item or group-header template to produce a Cell.
            if (content is View v) return new ViewCell { View = v };
            throw new InvalidOperationException("DataTemplate of a ListView must return a Cell");
        }

        /// <summary>
        /// Without a GroupHeaderTemplate, a group header's text is the group's ToString() in this
        /// stub. GroupDisplayBinding is not supported here, whereas in Xamarin.Forms it supplies
        /// that text.
        /// </summary>
        string GroupText(object group) => group?.ToString();

        void DiscardRowVisual(BindableObject visual)
        {
            if (visual is Cell c)
            {
                UnhookContent(c);
                if (c.Parent == this) c.Parent = null;
            }
        }

        void OnHeaderFooterChanged(object o, object n)
        {
            headerView = MakeView(Header, HeaderTemplate, headerView);
            footerView = MakeView(Footer, FooterTemplate, footerView);
        }

        View MakeView(object value, DataTemplate template, View current)
        {
            View v = value as View;
            if (v == null && value != null)
            {
                v = template?.CreateContent() as View ?? new Label { Text = value.ToString() };
                v.BindingContext = value;
            }
            if (ReferenceEquals(v, current)) return v;
            if (current != null && current.Parent == this) current.Parent = null;
            if (v != null) v.Parent = this;
            return v;
        }

        internal override IEnumerable<Element> ExistingChildren => new[] { headerView, footerView }.Where(v => v != null).Concat(rows.Existing.OfType<Element>());

        public override IReadOnlyList<Element> LogicalChildren
        {
            get
            {
                var l = new List<Element>();
                if (headerView != null) l.Add(headerView);
                l.AddRange(Rows.Select(r => (Element)r.Visual));
                if (footerView != null) l.Add(footerView);
                return l;
            }
        }

        internal override IEnumerable<BindableObject> BindingChildren()
        {
            if (Header is View) yield return headerView;
            if (Footer is View) yield return footerView;
            foreach (var g in GestureRecognizers.OfType<BindableObject>()) yield return g;
        }

        void OnSelectedItemChanged(object item)
        {
            int index = -1;
            if (item != null && ItemsSource != null)
            {
                int i = 0;
                foreach (var r in Rows)
                {
                    if (r.IsHeader) continue;
                    if (Equals(r.Item, item)) { index = i; break; }
                    i++;
                }
            }
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
        }

        public void BeginRefresh()
        {
            if (!RefreshAllowed) return;
            SetValue(IsRefreshingProperty, true);
            OnRefreshing(EventArgs.Empty);
            RefreshCommand?.Execute(null);
        }

        public void EndRefresh() => SetValue(IsRefreshingProperty, false);

        public void SendRefreshing()
        {
            if (!IsEnabled || !IsPullToRefreshEnabled || IsRefreshing) return;
            BeginRefresh();
        }

        protected virtual void OnRefreshing(EventArgs e) => Refreshing?.Invoke(this, e);

        public virtual void TapItem(int index)
        {
            var items = Rows.Where(r => !r.IsHeader).ToList();
            if (index < 0 || index >= items.Count) throw new ArgumentOutOfRangeException(nameof(index), $"the list has {items.Count} items");
            NotifyRowTapped(items[index], index);
        }

        protected void NotifyRowTapped(ItemRow row, int index)
        {
            if (!IsEnabled) return;
            var cell = row.Cell;
            if (cell != null && !cell.IsEnabled) return;
            if (SelectionMode != ListViewSelectionMode.None) SetValue(SelectedItemProperty, row.Item);
            cell?.SendTapped();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(row.Group, row.Item, index));
        }
    }

    public class ScrollToRequestedEventArgs : EventArgs
    {
        public ScrollToRequestedEventArgs(object item, object group, ScrollToPosition position, bool shouldAnimate) { Item = item; Group = group; Position = position; ShouldAnimate = shouldAnimate; }
        public object Item { get; }
        public object Group { get; }
        public ScrollToPosition Position { get; }
        public bool ShouldAnimate { get; }
    }

    public interface IItemsLayout { }

    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        public static readonly BindableProperty SnapPointsAlignmentProperty = BindableProperty.Create(nameof(SnapPointsAlignment), typeof(SnapPointsAlignment), typeof(ItemsLayout), SnapPointsAlignment.Start);
        public static readonly BindableProperty SnapPointsTypeProperty = BindableProperty.Create(nameof(SnapPointsType), typeof(SnapPointsType), typeof(ItemsLayout), SnapPointsType.None);
        protected ItemsLayout(ItemsLayoutOrientation orientation) { Orientation = orientation; }
        public ItemsLayoutOrientation Orientation { get; }
        public SnapPointsAlignment SnapPointsAlignment { get => (SnapPointsAlignment)GetValue(SnapPointsAlignmentProperty); set => SetValue(SnapPointsAlignmentProperty, value); }
        public SnapPointsType SnapPointsType { get => (SnapPointsType)GetValue(SnapPointsTypeProperty); set => SetValue(SnapPointsTypeProperty, value); }
    }

    public class LinearItemsLayout : ItemsLayout
    {
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(LinearItemsLayout), 0.0);
        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public static readonly BindableProperty SpanProperty = BindableProperty.Create(nameof(Span), typeof(int), typeof(GridItemsLayout), 1);
        public static readonly BindableProperty VerticalItemSpacingProperty = BindableProperty.Create(nameof(VerticalItemSpacing), typeof(double), typeof(GridItemsLayout), 0.0);
        public static readonly BindableProperty HorizontalItemSpacingProperty = BindableProperty.Create(nameof(HorizontalItemSpacing), typeof(double), typeof(GridItemsLayout), 0.0);
        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation) { Span = span; }
        public int Span { get => (int)GetValue(SpanProperty); set => SetValue(SpanProperty, value); }
        public double VerticalItemSpacing { get => (double)GetValue(VerticalItemSpacingProperty); set => SetValue(VerticalItemSpacingProperty, value); }
        public double HorizontalItemSpacing { get => (double)GetValue(HorizontalItemSpacingProperty); set => SetValue(HorizontalItemSpacingProperty, value); }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object previousSelection, object currentSelection)
        {
            PreviousSelection = previousSelection == null ? new List<object>() : new List<object> { previousSelection };
            CurrentSelection = currentSelection == null ? new List<object>() : new List<object> { currentSelection };
        }
        public SelectionChangedEventArgs(IList<object> previousSelection, IList<object> currentSelection)
        {
            PreviousSelection = new List<object>(previousSelection);
            CurrentSelection = new List<object>(currentSelection);
        }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    /// <summary>
    /// This stub's scrolled-event arguments carry no data. In Xamarin.Forms they report the scroll
    /// deltas and offsets and the first, center and last visible item indices.
    /// </summary>
    public class ItemsViewScrolledEventArgs : EventArgs
    {
    }

    public abstract class ItemsView : View, IItemRows
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).rows.Invalidate());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).rows.Invalidate(true));
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null);
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.Create(nameof(EmptyViewTemplate), typeof(DataTemplate), typeof(ItemsView), null);
        public static readonly BindableProperty RemainingItemsThresholdProperty = BindableProperty.Create(nameof(RemainingItemsThreshold), typeof(int), typeof(ItemsView), -1);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty ItemsUpdatingScrollModeProperty = BindableProperty.Create(nameof(ItemsUpdatingScrollMode), typeof(ItemsUpdatingScrollMode), typeof(ItemsView), ItemsUpdatingScrollMode.KeepItemsInView);

        internal readonly RowMaterializer rows;

        protected ItemsView()
        {
            rows = new RowMaterializer(() => ItemsSource, () => IsGroupedCore, CreateRowVisual, DiscardRowVisual);
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        public DataTemplate EmptyViewTemplate { get => (DataTemplate)GetValue(EmptyViewTemplateProperty); set => SetValue(EmptyViewTemplateProperty, value); }
        public int RemainingItemsThreshold { get => (int)GetValue(RemainingItemsThresholdProperty); set => SetValue(RemainingItemsThresholdProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public ItemsUpdatingScrollMode ItemsUpdatingScrollMode { get => (ItemsUpdatingScrollMode)GetValue(ItemsUpdatingScrollModeProperty); set => SetValue(ItemsUpdatingScrollModeProperty, value); }

        /// <summary>
        /// Nothing in this stub raises Scrolled. Xamarin.Forms raises it when the items view
        /// scrolls.
        /// </summary>
        public event EventHandler<ItemsViewScrolledEventArgs> Scrolled;

        internal virtual bool IsGroupedCore => false;
        internal virtual DataTemplate GroupHeaderTemplateCore => null;

        public virtual IReadOnlyList<ItemRow> Rows => rows.Rows;

        BindableObject CreateRowVisual(object item, object group, bool header)
        {
            object ctx = header ? group : item;
            var t = TemplateHelpers.Select(header ? GroupHeaderTemplateCore : ItemTemplate, ctx, this);
            View v;
            if (t != null)
            {
                var content = t.CreateContent();
                v = content as View ?? (content as ViewCell)?.View;
                if (v == null) throw new InvalidOperationException("ItemTemplate of a CollectionView must return a View");
            }
            else v = new Label { Text = ctx?.ToString() };
            v.BindingContext = ctx;
            v.Parent = this;
            return v;
        }

        void DiscardRowVisual(BindableObject visual)
        {
            if (visual is View v && v.Parent == this) v.Parent = null;
        }

        public override IReadOnlyList<Element> LogicalChildren => Rows.Select(r => (Element)r.Visual).ToList();
        internal override IEnumerable<Element> ExistingChildren => rows.Existing.OfType<Element>();

        internal override IEnumerable<BindableObject> BindingChildren()
        {
            foreach (var g in GestureRecognizers.OfType<BindableObject>()) yield return g;
            if (EmptyView is View ev) yield return ev;
        }

        public virtual void TapItem(int index)
        {
            var items = Rows.Where(r => !r.IsHeader).ToList();
            if (index < 0 || index >= items.Count) throw new ArgumentOutOfRangeException(nameof(index), $"the list has {items.Count} items");
            OnItemTapped(items[index]);
        }

        internal virtual void OnItemTapped(ItemRow row) { }
    }

    public abstract class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((StructuredItemsView)b).Reparent(o, n));
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((StructuredItemsView)b).Reparent(o, n));
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), LinearItemsLayout.Vertical);
        public static readonly BindableProperty ItemSizingStrategyProperty = BindableProperty.Create(nameof(ItemSizingStrategy), typeof(ItemSizingStrategy), typeof(StructuredItemsView), ItemSizingStrategy.MeasureAllItems);

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
        public ItemSizingStrategy ItemSizingStrategy { get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty); set => SetValue(ItemSizingStrategyProperty, value); }

        void Reparent(object o, object n)
        {
            if (o is View ov && ov.Parent == this) ov.Parent = null;
            if (n is View nv) nv.Parent = this;
        }

        internal override IEnumerable<BindableObject> BindingChildren()
        {
            foreach (var c in base.BindingChildren()) yield return c;
            if (Header is View h) yield return h;
            if (Footer is View f) yield return f;
        }
    }

    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelectedItemChanged(o, n));
        /// <summary>
        /// SelectedItems here is a plain ObservableCollection. Adding items to it or removing them
        /// directly raises no SelectionChanged and runs no SelectionChangedCommand; only a tap
        /// through OnItemTapped does. Xamarin.Forms raises SelectionChanged whenever SelectedItems
        /// changes in Multiple mode.
        /// </summary>
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(SelectableItemsView), null, BindingMode.OneWay,
            defaultValueCreator: b => new ObservableCollection<object>());
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView), null);

        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public IList<object> SelectedItems { get => (IList<object>)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public ICommand SelectionChangedCommand { get => (ICommand)GetValue(SelectionChangedCommandProperty); set => SetValue(SelectionChangedCommandProperty, value); }
        public object SelectionChangedCommandParameter { get => GetValue(SelectionChangedCommandParameterProperty); set => SetValue(SelectionChangedCommandParameterProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void OnSelectedItemChanged(object o, object n)
        {
            var cmd = SelectionChangedCommand;
            if (cmd != null && cmd.CanExecute(SelectionChangedCommandParameter)) cmd.Execute(SelectionChangedCommandParameter);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(o, n));
        }

        internal override void OnItemTapped(ItemRow row)
        {
            if (!IsEnabled) return;
            if (SelectionMode == SelectionMode.Single) SelectedItem = row.Item;
            else if (SelectionMode == SelectionMode.Multiple)
            {
                var prev = SelectedItems.ToList();
                if (SelectedItems.Contains(row.Item)) SelectedItems.Remove(row.Item); else SelectedItems.Add(row.Item);
                var cmd = SelectionChangedCommand;
                if (cmd != null && cmd.CanExecute(SelectionChangedCommandParameter)) cmd.Execute(SelectionChangedCommandParameter);
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(prev, SelectedItems.ToList()));
            }
        }
    }

    public class GroupableItemsView : SelectableItemsView
    {
        public static readonly BindableProperty IsGroupedProperty = BindableProperty.Create(nameof(IsGrouped), typeof(bool), typeof(GroupableItemsView), false,
            propertyChanged: (b, o, n) => ((GroupableItemsView)b).rows.Invalidate(true));
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(GroupableItemsView), null,
            propertyChanged: (b, o, n) => ((GroupableItemsView)b).rows.Invalidate(true));
        /// <summary>
        /// GroupFooterTemplate is only stored in this stub, and no footer row is produced after a
        /// group's items. Xamarin.Forms shows a footer under each group when this template is set.
        /// </summary>
        public static readonly BindableProperty GroupFooterTemplateProperty = BindableProperty.Create(nameof(GroupFooterTemplate), typeof(DataTemplate), typeof(GroupableItemsView), null);
        public bool IsGrouped { get => (bool)GetValue(IsGroupedProperty); set => SetValue(IsGroupedProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public DataTemplate GroupFooterTemplate { get => (DataTemplate)GetValue(GroupFooterTemplateProperty); set => SetValue(GroupFooterTemplateProperty, value); }
        internal override bool IsGroupedCore => IsGrouped;
        internal override DataTemplate GroupHeaderTemplateCore => GroupHeaderTemplate;
    }

    public class CollectionView : GroupableItemsView { }

    public class CarouselView : ItemsView
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay);
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay);
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        internal override void OnItemTapped(ItemRow row) { CurrentItem = row.Item; }
    }
}
