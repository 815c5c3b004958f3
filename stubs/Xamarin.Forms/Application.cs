// Stand-in for Xamarin.Forms (headless object model): Application (MainPage, modal stack, life cycle), DependencyService, MessagingCenter, Command.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        static Application current;
        Page mainPage;
        readonly List<Page> modal = new List<Page>();
        internal ResourceDictionary ResourcesIfAny;

        public Application()
        {
            Current = this;
        }

        public static Application Current
        {
            get => current;
            set => current = value;
        }

        public bool IsStarted { get; private set; }
        public bool IsSleeping { get; private set; }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (mainPage == value) return;
                OnPropertyChanging();
                var old = mainPage;
                if (old != null)
                {
                    if (modal.Count == 0) old.SendDisappearing();
                    RemoveLogicalChild(old);
                }
                mainPage = value;
                AddLogicalChild(value);
                OnPropertyChanged();
                if (IsStarted && modal.Count == 0) value.SendAppearing();
            }
        }

        public ResourceDictionary Resources
        {
            get => ResourcesIfAny ?? (ResourcesIfAny = new ResourceDictionary());
            set { ResourcesIfAny = value; OnPropertyChanged(); ResourcesChanged(); }
        }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        /// <summary>
        /// Does nothing and Properties is never read from or written to storage. In Xamarin.Forms
        /// this call saves Properties so they are still there after the app restarts.
        /// </summary>
        public Task SavePropertiesAsync() => Task.CompletedTask;

        public IReadOnlyList<Page> ModalPages => modal.ToList();
        public INavigation Navigation => MainPage?.Navigation;

        // The page on top of the screen: the last modal page, else MainPage.
        public Page TopPage => modal.Count > 0 ? modal[modal.Count - 1] : mainPage;

        public event EventHandler<Page> PageAppearing;
        public event EventHandler<Page> PageDisappearing;
        public event EventHandler<ModalPushedEventArgs> ModalPushed;
        public event EventHandler<ModalPoppedEventArgs> ModalPopped;
        public event EventHandler<ModalPushingEventArgs> ModalPushing;
        public event EventHandler<ModalPoppingEventArgs> ModalPopping;

        internal void SendPageAppearing(Page page) => PageAppearing?.Invoke(this, page);
        internal void SendPageDisappearing(Page page) => PageDisappearing?.Invoke(this, page);

        public override IReadOnlyList<Element> LogicalChildren
        {
            get
            {
                var l = new List<Element>();
                if (mainPage != null) l.Add(mainPage);
                l.AddRange(modal);
                return l;
            }
        }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        // The head starts the app: OnStart, then the main page appears.
        public void Start()
        {
            if (IsStarted) return;
            IsStarted = true;
            OnStart();
            TopPage?.SendAppearing();
        }

        public void Sleep()
        {
            if (!IsStarted || IsSleeping) return;
            IsSleeping = true;
            OnSleep();
        }

        public void Resume()
        {
            if (!IsSleeping) return;
            IsSleeping = false;
            OnResume();
        }

        internal void PushModal(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            ModalPushing?.Invoke(this, new ModalPushingEventArgs(page));
            var under = TopPage;
            modal.Add(page);
            AddLogicalChild(page);
            if (IsStarted)
            {
                under?.SendDisappearing();
                page.SendAppearing();
            }
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
        }

        internal Page PopModal()
        {
            if (modal.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = modal[modal.Count - 1];
            var args = new ModalPoppingEventArgs(page);
            ModalPopping?.Invoke(this, args);
            if (args.Cancel) return null;
            modal.RemoveAt(modal.Count - 1);
            if (IsStarted)
            {
                page.SendDisappearing();
                TopPage?.SendAppearing();
            }
            RemoveLogicalChild(page);
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            return page;
        }
    }

    public class ModalPushingEventArgs : ModalEventArgs { public ModalPushingEventArgs(Page modal) : base(modal) { } }
    public class ModalPoppingEventArgs : ModalEventArgs { public ModalPoppingEventArgs(Page modal) : base(modal) { } public bool Cancel { get; set; } }

    public static class DependencyService
    {
        static readonly object gate = new object();
        static readonly List<Type> types = new List<Type>();
        static readonly Dictionary<Type, Type> mapped = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

        public static void Register<T>() where T : class
        {
            lock (gate) if (!types.Contains(typeof(T))) types.Add(typeof(T));
        }

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (gate) mapped[typeof(T)] = typeof(TImpl);
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (gate)
            {
                mapped[typeof(T)] = instance.GetType();
                instances[instance.GetType()] = instance;
            }
        }

        public static T Resolve<T>(DependencyFetchTarget fallbackFetchTarget = DependencyFetchTarget.GlobalInstance) where T : class => Get<T>(fallbackFetchTarget);

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (gate)
            {
                var impl = Find(typeof(T));
                if (impl == null) return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl, true);
                if (!instances.TryGetValue(impl, out var o)) instances[impl] = o = Activator.CreateInstance(impl, true);
                return (T)o;
            }
        }

        static Type Find(Type wanted)
        {
            if (mapped.TryGetValue(wanted, out var t)) return t;
            t = types.FirstOrDefault(wanted.IsAssignableFrom);
            if (t != null) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!scanned.Add(asm)) continue;
                DependencyAttribute[] attrs;
                try { attrs = asm.GetCustomAttributes<DependencyAttribute>().ToArray(); } catch (Exception) { continue; }
                foreach (var a in attrs) if (a.Implementor != null && !types.Contains(a.Implementor)) types.Add(a.Implementor);
            }
            return types.FirstOrDefault(wanted.IsAssignableFrom);
        }
    }

    public static class MessagingCenter
    {
        sealed class Subscription
        {
            /// <summary>
            /// The subscriber is held by a strong reference. A subscriber that never unsubscribes
            /// stays alive and keeps receiving messages. Xamarin.Forms holds subscribers only
            /// through weak references, so a collected subscriber drops out on its own.
            /// </summary>
            public object Subscriber;
            public object Source;
            public Delegate Callback;
        }

        static readonly object gate = new object();
        static readonly Dictionary<(string, Type, Type), List<Subscription>> subs = new Dictionary<(string, Type, Type), List<Subscription>>();

        static void Add(string message, Type sender, Type args, object subscriber, object source, Delegate callback)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            lock (gate)
            {
                var key = (message, sender, args);
                if (!subs.TryGetValue(key, out var l)) subs[key] = l = new List<Subscription>();
                l.Add(new Subscription { Subscriber = subscriber, Source = source, Callback = callback });
            }
        }

        static void Remove(string message, Type sender, Type args, object subscriber)
        {
            lock (gate)
                if (subs.TryGetValue((message, sender, args), out var l)) l.RemoveAll(s => ReferenceEquals(s.Subscriber, subscriber));
        }

        static List<Subscription> Matching(string message, Type sender, Type args, object source)
        {
            lock (gate)
                return subs.TryGetValue((message, sender, args), out var l)
                    ? l.Where(s => s.Source == null || ReferenceEquals(s.Source, source)).ToList()
                    : new List<Subscription>();
        }

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(message, typeof(TSender), null, subscriber, source, callback);

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(message, typeof(TSender), typeof(TArgs), subscriber, source, callback);

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            foreach (var s in Matching(message, typeof(TSender), null, sender)) ((Action<TSender>)s.Callback)(sender);
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            foreach (var s in Matching(message, typeof(TSender), typeof(TArgs), sender)) ((Action<TSender, TArgs>)s.Callback)(sender, args);
        }

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class => Remove(message, typeof(TSender), null, subscriber);
        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class => Remove(message, typeof(TSender), typeof(TArgs), subscriber);

        internal static void ClearSubscribers() { lock (gate) subs.Clear(); }
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;
        readonly Func<object, bool> canExecute;

        public Command(Action<object> execute) { this.execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
        public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute) { this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute)); }
        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute()) { if (execute == null || canExecute == null) throw new ArgumentNullException(); }

        /// <summary>
        /// Nothing in this stub raises this event. Xamarin.Forms Command raises it from
        /// ChangeCanExecute, which bound controls use to re-query CanExecute.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;
        public void Execute(object parameter) => execute(parameter);
    }

    public sealed class Command<T> : Command
    {
        /// <summary>
        /// A null execute is not caught here until the command runs. A parameter that is not a T
        /// throws InvalidCastException when executed. Xamarin.Forms throws ArgumentNullException at
        /// construction, and Execute does nothing for a parameter that is not valid for T.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute(Cast(o))) { }
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(Cast(o)), o => IsValid(o) && canExecute(Cast(o))) { }
        static bool IsValid(object o) => o == null ? !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null : o is T;
        static T Cast(object o) => o == null ? default(T) : (T)o;
    }
}
