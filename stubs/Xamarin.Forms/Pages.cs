// Stand-in for Xamarin.Forms (headless object model): pages, navigation (stacks, modal stack, Appearing/Disappearing), toolbar and menu items, dialogs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page ?? throw new ArgumentNullException(nameof(page)); }
        public Page Page { get; }
    }

    public class ModalEventArgs : EventArgs
    {
        public ModalEventArgs(Page modal) { Modal = modal; }
        public Page Modal { get; }
    }
    public class ModalPushedEventArgs : ModalEventArgs { public ModalPushedEventArgs(Page modal) : base(modal) { } }
    public class ModalPoppedEventArgs : ModalEventArgs { public ModalPoppedEventArgs(Page modal) : base(modal) { } }

    // Navigation of any element: pushes go to the NavigationPage that holds the element, modal pushes to the application's modal stack.
    internal sealed class NavigationProxy : INavigation
    {
        readonly Element owner;
        public NavigationProxy(Element owner) { this.owner = owner; }

        NavigationPage FindNavigationPage()
        {
            for (var e = owner; e != null; e = e.Parent)
                if (e is NavigationPage np) return np;
            return null;
        }

        NavigationPage Require(string op)
        {
            var np = FindNavigationPage();
            if (np == null) throw new InvalidOperationException(op + " is not supported globally on Android, please use a NavigationPage.");
            return np;
        }

        static Application App => Application.Current ?? throw new InvalidOperationException("No Application.Current");

        public IReadOnlyList<Page> ModalStack => Application.Current?.ModalPages ?? (IReadOnlyList<Page>)new Page[0];
        public IReadOnlyList<Page> NavigationStack => FindNavigationPage()?.Stack ?? (IReadOnlyList<Page>)new Page[0];
        public void InsertPageBefore(Page page, Page before) => Require("InsertPageBefore").InsertPageBefore(page, before);
        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated) => Require("PopAsync").PopAsync(animated);
        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated) => Task.FromResult(App.PopModal());
        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated) => Require("PopToRootAsync").PopToRootAsync(animated);
        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated) => Require("PushAsync").PushAsync(page, animated);
        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated) { App.PushModal(page); return Task.CompletedTask; }
        public void RemovePage(Page page) => Require("RemovePage").RemovePage(page);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty IconProperty = IconImageSourceProperty;
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page), null);

        readonly ElementList<ToolbarItem> toolbarItems;
        bool hasAppeared;

        public Page() { toolbarItems = new ElementList<ToolbarItem>(this); }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public FileImageSource Icon { get => GetValue(IconImageSourceProperty) as FileImageSource; set => SetValue(IconImageSourceProperty, value); }
        public ImageSource BackgroundImageSource { get => (ImageSource)GetValue(BackgroundImageSourceProperty); set => SetValue(BackgroundImageSourceProperty, value); }
        public IList<ToolbarItem> ToolbarItems => toolbarItems;
        public bool HasAppeared => hasAppeared;

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        // The pages shown with this one (the current page of a NavigationPage or MultiPage, the detail of a flyout page).
        internal virtual IEnumerable<Page> ShownChildren => Enumerable.Empty<Page>();

        /// <summary>
        /// Unlike Xamarin.Forms, this stub sends no busy-indicator message when the page appears
        /// while IsBusy is true. It only raises the page's own events, then its shown children's,
        /// then the application's.
        /// </summary>
        public void SendAppearing()
        {
            if (hasAppeared) return;
            hasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            foreach (var p in ShownChildren.ToList()) p.SendAppearing();
            Application.Current?.SendPageAppearing(this);
        }

        public void SendDisappearing()
        {
            if (!hasAppeared) return;
            foreach (var p in ShownChildren.ToList()) p.SendDisappearing();
            hasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
            Application.Current?.SendPageDisappearing(this);
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        internal override IEnumerable<BindableObject> BindingChildren()
        {
            foreach (var c in base.BindingChildren()) yield return c;
            foreach (var t in toolbarItems) yield return t;
            var tv = NavigationPage.GetTitleView(this);
            if (tv != null) yield return tv;
        }

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            // In this stub, the alert is answered through TextScreen.AskChoice, with the button
            // labels as the choices, where Xamarin.Forms shows a platform dialog. The result is
            // true only when the accept label is the answer, so a one-button alert always gives
            // false.
            if (string.IsNullOrEmpty(cancel)) throw new ArgumentNullException(nameof(cancel));
            var choices = accept == null ? new[] { cancel } : new[] { accept, cancel };
            var answer = await TextScreen.AskChoice("alert", title, message, choices, cancel);
            return accept != null && answer == accept;
        }
    }

    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null);
        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
    }

    [ContentProperty("Content")]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) =>
            {
                var p = (ContentPage)b;
                if (o is View ov) p.RemoveLogicalChild(ov);
                if (n is View nv) p.AddLogicalChild(nv);
            });

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        public override IReadOnlyList<Element> LogicalChildren => Content == null ? new Element[0] : new Element[] { Content };
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage), null);
        public static readonly BindableProperty TitleIconImageSourceProperty = BindableProperty.CreateAttached("TitleIconImageSource", typeof(ImageSource), typeof(NavigationPage), null);
        public static readonly BindableProperty IconColorProperty = BindableProperty.CreateAttached("IconColor", typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null,
            propertyChanged: (b, o, n) =>
            {
                if (o is View ov && ov.Parent == b) ov.Parent = null;
                if (n is View nv && b is Element e) nv.Parent = e;
            });
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty CurrentPageProperty = BindableProperty.Create(nameof(CurrentPage), typeof(Page), typeof(NavigationPage), null);
        public static readonly BindableProperty RootPageProperty = BindableProperty.Create(nameof(RootPage), typeof(Page), typeof(NavigationPage), null);

        readonly List<Page> stack = new List<Page>();

        public NavigationPage() { }
        public NavigationPage(Page root)
        {
            if (root == null) throw new ArgumentNullException(nameof(root));
            PushCore(root, false);
        }

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Page CurrentPage => (Page)GetValue(CurrentPageProperty);
        public Page RootPage => (Page)GetValue(RootPageProperty);
        public int StackDepth => stack.Count;
        internal IReadOnlyList<Page> Stack => stack.ToList();

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        internal override IEnumerable<Page> ShownChildren { get { if (CurrentPage != null) yield return CurrentPage; } }
        public override IReadOnlyList<Element> LogicalChildren => stack.Cast<Element>().ToList();

        void UpdateCurrent()
        {
            SetValue(CurrentPageProperty, stack.Count > 0 ? stack[stack.Count - 1] : null);
            SetValue(RootPageProperty, stack.Count > 0 ? stack[0] : null);
        }

        void PushCore(Page page, bool events)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (stack.Contains(page)) throw new InvalidOperationException("Page must not already be in the navigation stack");
            var old = CurrentPage;
            stack.Add(page);
            AddLogicalChild(page);
            UpdateCurrent();
            if (events && HasAppeared)
            {
                old?.SendDisappearing();
                page.SendAppearing();
            }
        }

        public Task PushAsync(Page page) => PushAsync(page, true);
        /// <summary>
        /// The animated argument is ignored here, and the task returned is already complete. In
        /// Xamarin.Forms, the task completes only once the platform has finished the push.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            PushCore(page, true);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated)
        {
            if (stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            UpdateCurrent();
            // As on the phone, the pages' events come from the UI loop once the handler that popped has gone on.
            if (HasAppeared)
                Device.BeginInvokeOnMainThread(() => { page.SendDisappearing(); if (HasAppeared) CurrentPage?.SendAppearing(); });
            RemoveLogicalChild(page);
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated)
        {
            if (stack.Count <= 1) return Task.CompletedTask;
            var top = stack[stack.Count - 1];
            var removed = stack.Skip(1).ToList();
            stack.RemoveRange(1, stack.Count - 1);
            UpdateCurrent();
            if (HasAppeared)
            {
                top.SendDisappearing();
                CurrentPage?.SendAppearing();
            }
            foreach (var p in removed) RemoveLogicalChild(p);
            // Handlers get a plain NavigationEventArgs for the root page. Xamarin.Forms passes a
            // PoppedToRootEventArgs that also lists the popped pages, so a handler that casts to
            // that type fails in this stub.
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike Xamarin.Forms, which throws ArgumentNullException for a null page or a null
        /// before, this stub has no null check. A null page passes the Contains test and is
        /// inserted into the stack.
        /// </summary>
        internal void InsertPageBefore(Page page, Page before)
        {
            int i = stack.IndexOf(before);
            if (i < 0) throw new ArgumentException("before must be in the navigation stack");
            if (stack.Contains(page)) throw new ArgumentException("Cannot insert page which is already in the navigation stack");
            stack.Insert(i, page);
            AddLogicalChild(page);
            UpdateCurrent();
        }

        internal void RemovePage(Page page)
        {
            // Removing the current page pops it here. When it is also the only page, PopAsync
            // returns without doing anything, so no exception comes. Xamarin.Forms throws
            // InvalidOperationException in that case.
            if (page == CurrentPage) { PopAsync(false); return; }
            if (!stack.Contains(page)) throw new ArgumentException("Page to remove must be contained on this Navigation Page");
            if (page == RootPage && stack.Count == 1) throw new InvalidOperationException("Cannot remove root page when it is also the currently displayed page.");
            stack.Remove(page);
            RemoveLogicalChild(page);
            UpdateCurrent();
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed()) return true;
            if (stack.Count > 1) { PopAsync(); return true; }
            return base.OnBackButtonPressed();
        }
    }

    public interface IPageContainer<out T> where T : Page
    {
        T CurrentPage { get; }
    }

    [ContentProperty("Children")]
    public abstract class MultiPage<T> : Page, IPageContainer<T> where T : Page
    {
        /// <summary>
        /// In this stub, setting ItemsSource or ItemTemplate builds no child pages, and
        /// CreateDefault is never called. SelectedItem is also not kept in step with CurrentPage.
        /// Xamarin.Forms generates a page for each item and keeps the two properties in sync.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.IEnumerable), typeof(MultiPage<T>), null);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(MultiPage<T>), null);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(MultiPage<T>), null, BindingMode.TwoWay);

        readonly ElementCollection<T> children;
        T current;

        protected MultiPage()
        {
            children = new ElementCollection<T>(this);
            children.CollectionChanged += (s, e) =>
            {
                if (current == null && children.Count > 0) CurrentPage = children[0];
                else if (current != null && !children.Contains(current)) CurrentPage = children.FirstOrDefault();
            };
        }

        public IList<T> Children => children;
        public System.Collections.IEnumerable ItemsSource { get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public T CurrentPage
        {
            get => current;
            set
            {
                if (current == value) return;
                var old = current;
                OnPropertyChanging();
                current = value;
                if (HasAppeared)
                {
                    old?.SendDisappearing();
                    current?.SendAppearing();
                }
                OnPropertyChanged();
                OnCurrentPageChanged();
            }
        }

        public event EventHandler CurrentPageChanged;

        protected virtual void OnCurrentPageChanged() => CurrentPageChanged?.Invoke(this, EventArgs.Empty);
        protected virtual T CreateDefault(object item) => null;

        internal override IEnumerable<Page> ShownChildren { get { if (current != null) yield return current; } }
        public override IReadOnlyList<Element> LogicalChildren => children.Cast<Element>().ToList();

        protected override bool OnBackButtonPressed() => (current != null && current.SendBackButtonPressed()) || base.OnBackButtonPressed();
    }

    public class TabbedPage : MultiPage<Page>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty UnselectedTabColorProperty = BindableProperty.Create(nameof(UnselectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Color SelectedTabColor { get => (Color)GetValue(SelectedTabColorProperty); set => SetValue(SelectedTabColorProperty, value); }
        public Color UnselectedTabColor { get => (Color)GetValue(UnselectedTabColorProperty); set => SetValue(UnselectedTabColorProperty, value); }
    }

    public class CarouselPage : MultiPage<ContentPage> { }

    public class FlyoutPage : Page
    {
        public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(FlyoutPage), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((FlyoutPage)b).IsPresentedChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty IsGestureEnabledProperty = BindableProperty.Create(nameof(IsGestureEnabled), typeof(bool), typeof(FlyoutPage), true);

        Page flyout, detail;

        /// <summary>
        /// Xamarin.Forms throws InvalidOperationException when the page given as the flyout has no
        /// Title. This stub accepts any page, or null, without that check.
        /// </summary>
        public Page Flyout
        {
            get => flyout;
            set { if (flyout != null) RemoveLogicalChild(flyout); flyout = value; if (value != null) AddLogicalChild(value); OnPropertyChanged(); }
        }

        public Page Detail
        {
            get => detail;
            set
            {
                var old = detail;
                if (old == value) return;
                detail = value;
                if (old != null) { if (HasAppeared) old.SendDisappearing(); RemoveLogicalChild(old); }
                if (value != null) { AddLogicalChild(value); if (HasAppeared) value.SendAppearing(); }
                OnPropertyChanged();
            }
        }

        public bool IsPresented { get => (bool)GetValue(IsPresentedProperty); set => SetValue(IsPresentedProperty, value); }
        public bool IsGestureEnabled { get => (bool)GetValue(IsGestureEnabledProperty); set => SetValue(IsGestureEnabledProperty, value); }
        public event EventHandler IsPresentedChanged;

        internal override IEnumerable<Page> ShownChildren
        {
            get { if (flyout != null) yield return flyout; if (detail != null) yield return detail; }
        }

        public override IReadOnlyList<Element> LogicalChildren => ShownChildren.Cast<Element>().ToList();

        protected override bool OnBackButtonPressed()
        {
            if (IsPresented) { IsPresented = false; return true; }
            return (detail != null && detail.SendBackButtonPressed()) || base.OnBackButtonPressed();
        }
    }

    public class MasterDetailPage : FlyoutPage
    {
        public Page Master { get => Flyout; set => Flyout = value; }
    }

    public class BaseMenuItem : Element { }

    public class MenuItem : BaseMenuItem
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem), null);
        public static readonly BindableProperty IsDestructiveProperty = BindableProperty.Create(nameof(IsDestructive), typeof(bool), typeof(MenuItem), false);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem), null);
        public static readonly BindableProperty IconProperty = IconImageSourceProperty;
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public bool IsDestructive { get => (bool)GetValue(IsDestructiveProperty); set => SetValue(IsDestructiveProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public FileImageSource Icon { get => GetValue(IconImageSourceProperty) as FileImageSource; set => SetValue(IconImageSourceProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

        public event EventHandler Clicked;

        protected virtual void OnClicked() => Clicked?.Invoke(this, EventArgs.Empty);

        public void Activate()
        {
            if (!IsEnabled) return;
            var cmd = Command;
            if (cmd != null)
            {
                if (!cmd.CanExecute(CommandParameter)) return;
                cmd.Execute(CommandParameter);
            }
            OnClicked();
        }
    }

    public class ToolbarItem : MenuItem
    {
        public static readonly BindableProperty OrderProperty = BindableProperty.Create(nameof(Order), typeof(ToolbarItemOrder), typeof(ToolbarItem), ToolbarItemOrder.Default);
        public static readonly BindableProperty PriorityProperty = BindableProperty.Create(nameof(Priority), typeof(int), typeof(ToolbarItem), 0);

        public ToolbarItem() { }
        public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
        {
            Text = name;
            if (!string.IsNullOrEmpty(icon)) IconImageSource = icon;
            if (activated != null) Clicked += (s, e) => activated();
            Order = order;
            Priority = priority;
        }

        public ToolbarItemOrder Order { get => (ToolbarItemOrder)GetValue(OrderProperty); set => SetValue(OrderProperty, value); }
        public int Priority { get => (int)GetValue(PriorityProperty); set => SetValue(PriorityProperty, value); }
        public string Name { get => Text; set => Text = value; }
    }
}
