// Stand-in for Xamarin.Forms (headless object model): layouts (StackLayout, Grid, AbsoluteLayout, FlexLayout, ScrollView) and content views (ContentView, Frame, RefreshView, Expander).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Layouts in this stub keep only property values and child lists. They never measure or
    /// arrange their children, so Bounds, Width and Height are not set by any layout pass, as they
    /// would be in Xamarin.Forms.
    /// </summary>
    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness),
            defaultValueCreator: b => ((Layout)b).DefaultPadding);
        internal virtual Thickness DefaultPadding => default(Thickness);
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);
        public static readonly BindableProperty CascadeInputTransparentProperty = BindableProperty.Create(nameof(CascadeInputTransparent), typeof(bool), typeof(Layout), true);

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
        public bool CascadeInputTransparent { get => (bool)GetValue(CascadeInputTransparentProperty); set => SetValue(CascadeInputTransparentProperty, value); }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        readonly ElementCollection<T> children;

        protected Layout()
        {
            children = new ElementCollection<T>(this);
            children.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (T v in e.NewItems) OnAdded(v);
                if (e.OldItems != null) foreach (T v in e.OldItems) OnRemoved(v);
            };
        }

        public IList<T> Children => children;
        internal ElementCollection<T> InternalChildren => children;

        public override IReadOnlyList<Element> LogicalChildren => children.Cast<Element>().ToList();

        protected virtual void OnAdded(T view) { }
        protected virtual void OnRemoved(T view) { }
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6.0);
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public interface IDefinition
    {
        event EventHandler SizeChanged;
    }

    public sealed class RowDefinition : BindableObject, IDefinition
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star,
            propertyChanged: (b, o, n) => ((RowDefinition)b).SizeChanged?.Invoke(b, EventArgs.Empty));
        public RowDefinition() { }
        public RowDefinition(GridLength height) { Height = height; }
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        public event EventHandler SizeChanged;
    }

    public sealed class ColumnDefinition : BindableObject, IDefinition
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star,
            propertyChanged: (b, o, n) => ((ColumnDefinition)b).SizeChanged?.Invoke(b, EventArgs.Empty));
        public ColumnDefinition() { }
        public ColumnDefinition(GridLength width) { Width = width; }
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public event EventHandler SizeChanged;
    }

    public class DefinitionCollection<T> : IList<T>, ICollection<T> where T : IDefinition
    {
        readonly List<T> items = new List<T>();
        internal DefinitionCollection() { }
        public event EventHandler ItemSizeChanged;
        void OnItemSizeChanged(object sender, EventArgs e) => ItemSizeChanged?.Invoke(this, EventArgs.Empty);
        public void Add(T item) { items.Add(item); item.SizeChanged += OnItemSizeChanged; OnItemSizeChanged(this, EventArgs.Empty); }
        public void Clear() { foreach (var i in items) i.SizeChanged -= OnItemSizeChanged; items.Clear(); OnItemSizeChanged(this, EventArgs.Empty); }
        public bool Contains(T item) => items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public int Count => items.Count;
        public bool IsReadOnly => false;
        public bool Remove(T item) { item.SizeChanged -= OnItemSizeChanged; var r = items.Remove(item); OnItemSizeChanged(this, EventArgs.Empty); return r; }
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public int IndexOf(T item) => items.IndexOf(item);
        public void Insert(int index, T item) { items.Insert(index, item); item.SizeChanged += OnItemSizeChanged; OnItemSizeChanged(this, EventArgs.Empty); }
        public T this[int index] { get => items[index]; set { items[index].SizeChanged -= OnItemSizeChanged; items[index] = value; value.SizeChanged += OnItemSizeChanged; } }
        public void RemoveAt(int index) => Remove(items[index]);
    }

    public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition> { public RowDefinitionCollection() { } }
    public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { public ColumnDefinitionCollection() { } }

    public interface IGridList<T> : IList<T> where T : View
    {
        void Add(View view, int left, int top);
        void Add(View view, int left, int right, int top, int bottom);
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6.0);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6.0);
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());

        readonly GridList gridChildren;

        public Grid() { gridChildren = new GridList(this); }

        public new IGridList<View> Children => gridChildren;
        public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }
        public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        sealed class GridList : ChildList, IGridList<View>
        {
            public GridList(Grid grid) : base(grid) { }

            public void Add(View view, int left, int top)
            {
                if (left < 0 || top < 0) throw new ArgumentOutOfRangeException();
                SetRow(view, top);
                SetColumn(view, left);
                Inner.Add(view);
            }

            public void Add(View view, int left, int right, int top, int bottom)
            {
                if (left < 0 || top < 0 || left >= right || top >= bottom) throw new ArgumentOutOfRangeException();
                SetRow(view, top);
                SetRowSpan(view, bottom - top);
                SetColumn(view, left);
                SetColumnSpan(view, right - left);
                Inner.Add(view);
            }

        }
    }

    /// <summary>
    /// Unlike Xamarin.Forms, whose absolute child list also has Add overloads that take a bounds
    /// rectangle with flags or a point, this stub adds nothing to IList. To place a child, call Add
    /// and then SetLayoutBounds and SetLayoutFlags.
    /// </summary>
    public interface IAbsoluteList<T> : IList<T> where T : View { }

    // The children of a layout, kept in its InternalChildren (Grid's and AbsoluteLayout's Children).
    abstract class ChildList : IList<View>
    {
        readonly Layout<View> layout;
        protected ChildList(Layout<View> layout) { this.layout = layout; }
        protected IList<View> Inner => layout.InternalChildren;
        public void Add(View item) => Inner.Add(item);
        public void Clear() => Inner.Clear();
        public bool Contains(View item) => Inner.Contains(item);
        public void CopyTo(View[] array, int arrayIndex) => Inner.CopyTo(array, arrayIndex);
        public int Count => Inner.Count;
        public bool IsReadOnly => false;
        public bool Remove(View item) => Inner.Remove(item);
        public IEnumerator<View> GetEnumerator() => Inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public int IndexOf(View item) => Inner.IndexOf(item);
        public void Insert(int index, View item) => Inner.Insert(index, item);
        public View this[int index] { get => Inner[index]; set => Inner[index] = value; }
        public void RemoveAt(int index) => Inner.RemoveAt(index);
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, AutoSize, AutoSize));
        public static double AutoSize => -1;

        readonly AbsoluteList absChildren;
        public AbsoluteLayout() { absChildren = new AbsoluteList(this); }
        public new IAbsoluteList<View> Children => absChildren;

        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);

        sealed class AbsoluteList : ChildList, IAbsoluteList<View>
        {
            public AbsoluteList(AbsoluteLayout layout) : base(layout) { }
        }
    }

    public class FlexLayout : Layout<View>
    {
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(FlexDirection), typeof(FlexLayout), FlexDirection.Row);
        public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create(nameof(JustifyContent), typeof(FlexJustify), typeof(FlexLayout), FlexJustify.Start);
        public static readonly BindableProperty AlignContentProperty = BindableProperty.Create(nameof(AlignContent), typeof(FlexAlignContent), typeof(FlexLayout), FlexAlignContent.Stretch);
        public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create(nameof(AlignItems), typeof(FlexAlignItems), typeof(FlexLayout), FlexAlignItems.Stretch);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(FlexPosition), typeof(FlexLayout), FlexPosition.Relative);
        public static readonly BindableProperty WrapProperty = BindableProperty.Create(nameof(Wrap), typeof(FlexWrap), typeof(FlexLayout), FlexWrap.NoWrap);
        public static readonly BindableProperty OrderProperty = BindableProperty.CreateAttached("Order", typeof(int), typeof(FlexLayout), 0);
        public static readonly BindableProperty GrowProperty = BindableProperty.CreateAttached("Grow", typeof(float), typeof(FlexLayout), 0f);
        public static readonly BindableProperty ShrinkProperty = BindableProperty.CreateAttached("Shrink", typeof(float), typeof(FlexLayout), 1f);
        public static readonly BindableProperty AlignSelfProperty = BindableProperty.CreateAttached("AlignSelf", typeof(FlexAlignSelf), typeof(FlexLayout), FlexAlignSelf.Auto);

        public FlexDirection Direction { get => (FlexDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
        public FlexJustify JustifyContent { get => (FlexJustify)GetValue(JustifyContentProperty); set => SetValue(JustifyContentProperty, value); }
        public FlexAlignContent AlignContent { get => (FlexAlignContent)GetValue(AlignContentProperty); set => SetValue(AlignContentProperty, value); }
        public FlexAlignItems AlignItems { get => (FlexAlignItems)GetValue(AlignItemsProperty); set => SetValue(AlignItemsProperty, value); }
        public FlexPosition Position { get => (FlexPosition)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public FlexWrap Wrap { get => (FlexWrap)GetValue(WrapProperty); set => SetValue(WrapProperty, value); }
    }

    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double x, double y) { ScrollX = x; ScrollY = y; }
        public double ScrollX { get; }
        public double ScrollY { get; }
    }

    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) => ((ScrollView)b).SwapChild((View)o, (View)n));
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
        public static readonly BindableProperty ScrollXProperty = BindableProperty.Create(nameof(ScrollX), typeof(double), typeof(ScrollView), 0.0);
        public static readonly BindableProperty ScrollYProperty = BindableProperty.Create(nameof(ScrollY), typeof(double), typeof(ScrollView), 0.0);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double ScrollX => (double)GetValue(ScrollXProperty);
        public double ScrollY => (double)GetValue(ScrollYProperty);
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }

        public event EventHandler<ScrolledEventArgs> Scrolled;

        void SwapChild(View o, View n)
        {
            if (o != null) RemoveLogicalChild(o);
            if (n != null) AddLogicalChild(n);
        }

        public override IReadOnlyList<Element> LogicalChildren => Content == null ? new Element[0] : new Element[] { Content };

        /// <summary>
        /// Here the scroll ends at once. This stub writes ScrollX and ScrollY, raises Scrolled
        /// synchronously and returns a task that is already complete, and it ignores animated. In
        /// Xamarin.Forms the request goes to the platform renderer, and the position and the
        /// Scrolled event come back only after the native view has scrolled. Tests that rely on
        /// this stub therefore see Scrolled before the awaited task is even returned.
        /// </summary>
        public Task ScrollToAsync(double x, double y, bool animated)
        {
            SetValue(ScrollXProperty, x);
            SetValue(ScrollYProperty, y);
            Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
            return Task.CompletedTask;
        }

        /// <summary>
        /// This stub ignores position and scrolls to the element's own X and Y, or to 0,0 when the
        /// element is not a VisualElement. It does not check that the element is inside this
        /// ScrollView. Xamarin.Forms throws an ArgumentException for an element outside the
        /// ScrollView and works out the offset from position. In this stub, an element at X 10, Y
        /// 40 always gives ScrollX 10 and ScrollY 40, whether Start, Center or End is asked for.
        /// </summary>
        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
        {
            var ve = element as VisualElement;
            return ScrollToAsync(ve?.X ?? 0, ve?.Y ?? 0, animated);
        }
    }

    public class TemplatedView : Layout
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null);
        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
    }

    [ContentProperty("Content")]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => ((ContentView)b).SwapChild((View)o, (View)n));

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        void SwapChild(View o, View n)
        {
            if (o != null) RemoveLogicalChild(o);
            if (n != null) AddLogicalChild(n);
        }

        public override IReadOnlyList<Element> LogicalChildren => Content == null ? new Element[0] : new Element[] { Content };
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
        public static readonly BindableProperty OutlineColorProperty = BorderColorProperty;
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1.0f);

        internal override Thickness DefaultPadding => new Thickness(20);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color OutlineColor { get => BorderColor; set => BorderColor = value; }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public class RefreshView : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(RefreshView), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { if ((bool)n) ((RefreshView)b).OnRefreshing(); });
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RefreshView), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RefreshView), null);
        public static readonly BindableProperty RefreshColorProperty = BindableProperty.Create(nameof(RefreshColor), typeof(Color), typeof(RefreshView), Color.Default);

        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color RefreshColor { get => (Color)GetValue(RefreshColorProperty); set => SetValue(RefreshColorProperty, value); }

        public event EventHandler Refreshing;

        void OnRefreshing()
        {
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Refreshing?.Invoke(this, EventArgs.Empty);
        }

        public void Refresh()
        {
            if (!IsEnabled || IsRefreshing) return;
            IsRefreshing = true;
        }
    }

    public enum ExpandState { Expanding, Expanded, Collapsing, Collapsed }

    public class ExpandedChangedEventArgs : EventArgs { }

    [ContentProperty("Content")]
    public class Expander : TemplatedView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).Swap((View)o, (View)n));
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).Swap((View)o, (View)n));
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Expander)b).OnExpandedChanged());
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Expander), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Expander), null);

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public ExpandState State { get; private set; } = ExpandState.Collapsed;
        public DataTemplate ContentTemplate { get; set; }

        public event EventHandler Tapped;
        public event EventHandler<ExpandedChangedEventArgs> ExpandedChanged;

        void Swap(View o, View n)
        {
            if (o != null) RemoveLogicalChild(o);
            if (n != null) AddLogicalChild(n);
        }

        /// <summary>
        /// State goes straight to Expanded or Collapsed, so this stub never reports Expanding or
        /// Collapsing. In Xamarin.Forms the Expander passes through those states while its
        /// animation runs, and it raises ExpandedChanged once the animation is done. Here the event
        /// fires synchronously, inside the IsExpanded setter.
        /// </summary>
        void OnExpandedChanged()
        {
            State = IsExpanded ? ExpandState.Expanded : ExpandState.Collapsed;
            if (IsExpanded && Content == null && ContentTemplate != null) Content = ContentTemplate.CreateContent() as View;
            ExpandedChanged?.Invoke(this, new ExpandedChangedEventArgs());
        }

        public void Toggle()
        {
            if (!IsEnabled) return;
            IsExpanded = !IsExpanded;
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Tapped?.Invoke(this, EventArgs.Empty);
        }

        public override IReadOnlyList<Element> LogicalChildren
        {
            get
            {
                var l = new List<Element>();
                if (Header != null) l.Add(Header);
                if (Content != null) l.Add(Content);
                return l;
            }
        }
    }
}
