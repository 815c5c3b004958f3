// Stand-in for Xamarin.Forms (headless object model): bindable properties, BindableObject and the binding engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        public static readonly object UnsetValue = new object();

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; private set; }
        internal bool IsAttached;
        internal ValidateValueDelegate ValidateValue;
        internal BindingPropertyChangedDelegate PropertyChanged;
        internal BindingPropertyChangingDelegate PropertyChanging;
        internal CoerceValueDelegate CoerceValue;
        internal CreateDefaultValueDelegate DefaultValueCreator;

        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, BindingPropertyChangingDelegate propertyChanging,
            CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator)
        {
            if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));
            PropertyName = propertyName;
            // A null returnType becomes object and a null declaringType is accepted here.
            // Xamarin.Forms throws ArgumentNullException for either one.
            ReturnType = returnType ?? typeof(object);
            DeclaringType = declaringType;
            if (defaultBindingMode == BindingMode.Default) defaultBindingMode = BindingMode.OneWay;
            DefaultBindingMode = defaultBindingMode;
            if (defaultValue == null && ReturnType.IsValueType && Nullable.GetUnderlyingType(ReturnType) == null)
                defaultValue = Activator.CreateInstance(ReturnType);
            else if (defaultValue != null && !ReturnType.IsInstanceOfType(defaultValue) && BindableObject.TryConvert(ref defaultValue, ReturnType) == false)
                throw new ArgumentException($"Default value of {propertyName} does not match {ReturnType}");
            DefaultValue = defaultValue;
            ValidateValue = validateValue;
            PropertyChanged = propertyChanged;
            PropertyChanging = propertyChanging;
            CoerceValue = coerceValue;
            DefaultValueCreator = defaultValueCreator;
        }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator) { IsAttached = true };

        public override string ToString() => DeclaringType?.Name + "." + PropertyName;
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
        public BindableProperty BindableProperty { get; }
    }

    public abstract class BindableObject : INotifyPropertyChanged, INotifyPropertyChanging
    {
        enum Origin { DefaultCreated, Default, Local, Style, Inherited, Binding }

        sealed class Slot
        {
            public object Value;
            public bool HasValue;
            public Origin Origin;
            public BindingExpression Binding;
            public bool Pushing;
        }

        readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        object inheritedContext;

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create("BindingContext", typeof(object), typeof(BindableObject), null,
            propertyChanged: (b, o, n) => b.BindingContextChangedCore());

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        Slot GetSlot(BindableProperty p, bool create)
        {
            if (!slots.TryGetValue(p, out var s) && create) slots[p] = s = new Slot();
            return s;
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            var s = GetSlot(property, false);
            if (s != null && s.HasValue) return s.Value;
            if (property.DefaultValueCreator != null)
            {
                s = GetSlot(property, true);
                s.Value = property.DefaultValueCreator(this);
                s.HasValue = true;
                s.Origin = Origin.DefaultCreated;
                return s.Value;
            }
            return property.DefaultValue;
        }

        /// <summary>
        /// This stub never checks for read-only properties: IsReadOnly is never set to true here.
        /// Xamarin.Forms throws InvalidOperationException when a read-only property is set through
        /// its BindableProperty instead of its BindablePropertyKey.
        /// </summary>
        public void SetValue(BindableProperty property, object value) => SetValueCore(property, value, Origin.Local);

        public void SetValue(BindablePropertyKey propertyKey, object value) => SetValueCore(propertyKey.BindableProperty, value, Origin.Local);

        internal void SetValueFromStyle(BindableProperty property, object value) => SetValueCore(property, value, Origin.Style);

        internal void SetValueFromBinding(BindableProperty property, object value) => SetValueCore(property, value, Origin.Binding);

        void SetValueCore(BindableProperty property, object value, Origin origin)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            var slot = GetSlot(property, true);
            if (origin == Origin.Style && slot.HasValue && (slot.Origin == Origin.Local || slot.Origin == Origin.Binding || slot.Origin == Origin.Inherited)) return;
            if (origin == Origin.Inherited && slot.HasValue && slot.Origin == Origin.Local) return;
            if (origin == Origin.Local && slot.Binding != null)
            {
                var mode = slot.Binding.RealizedMode;
                if (mode == BindingMode.OneWay || mode == BindingMode.OneTime) RemoveBinding(property);
            }
            if (!TryConvert(ref value, property.ReturnType))
            {
                if (origin == Origin.Binding) value = property.DefaultValue;
                else throw new ArgumentException($"Value {value} ({value?.GetType().Name}) is not assignable to {property.PropertyName} ({property.ReturnType.Name})");
            }
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            if (property.CoerceValue != null) value = property.CoerceValue(this, value);

            object old = GetValue(property);
            bool same = Equals(old, value);
            if (!same)
            {
                property.PropertyChanging?.Invoke(this, old, value);
                OnPropertyChanging(property.PropertyName);
            }
            slot.Value = value;
            slot.HasValue = true;
            slot.Origin = origin;
            if (same) return;
            if (origin != Origin.Binding && slot.Binding != null && !slot.Pushing)
            {
                slot.Pushing = true;
                try { slot.Binding.PushBack(value); } finally { slot.Pushing = false; }
            }
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, value);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            RemoveBinding(targetProperty);
            var expr = new BindingExpression(this, targetProperty, binding);
            GetSlot(targetProperty, true).Binding = expr;
            expr.Apply(targetProperty == BindingContextProperty ? inheritedContext : BindingContext);
        }

        public void SetBinding(BindableProperty targetProperty, string path) => SetBinding(targetProperty, new Binding(path));

        public void SetBinding(BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
            => SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));

        internal void SetBindingFromStyle(BindableProperty targetProperty, BindingBase binding)
        {
            var s = GetSlot(targetProperty, false);
            if (s != null && (s.Binding != null || (s.HasValue && s.Origin == Origin.Local))) return;
            SetBinding(targetProperty, binding);
        }

        public void RemoveBinding(BindableProperty property)
        {
            var s = GetSlot(property, false);
            if (s?.Binding == null) return;
            s.Binding.Unapply();
            s.Binding = null;
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null) return;
            bindable.inheritedContext = value;
            var s = bindable.GetSlot(BindingContextProperty, false);
            if (s?.Binding != null)
            {
                s.Binding.Apply(value);
                return;
            }
            if (s != null && s.HasValue && s.Origin == Origin.Local) return;
            bindable.SetValueCore(BindingContextProperty, value, Origin.Inherited);
        }

        internal bool IsBindingContextExplicit
        {
            get { var s = GetSlot(BindingContextProperty, false); return s != null && (s.Binding != null || (s.HasValue && s.Origin == Origin.Local)); }
        }

        void BindingContextChangedCore()
        {
            var ctx = BindingContext;
            foreach (var kv in slots.ToList())
                if (kv.Key != BindingContextProperty && kv.Value.Binding != null) kv.Value.Binding.Apply(ctx);
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        internal static bool TryConvert(ref object value, Type type)
        {
            if (type == typeof(object)) return true;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null) return !type.IsValueType || target != type;
            if (type.IsInstanceOfType(value)) return true;
            var vt = value.GetType();
            try
            {
                if (target.IsEnum)
                {
                    if (value is string es) { value = Enum.Parse(target, es, true); return true; }
                    if (vt.IsPrimitive) { value = Enum.ToObject(target, value); return true; }
                }
                if (target == typeof(string))
                {
                    value = value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
                    return true;
                }
                var op = FindImplicit(target, vt, target) ?? FindImplicit(vt, vt, target);
                if (op != null) { value = op.Invoke(null, new[] { value }); return true; }
                if (target == typeof(Color) && value is string cs && Color.TryParse(cs, out var c)) { value = c; return true; }
                if ((target.IsPrimitive || target == typeof(decimal)) && value is IConvertible)
                {
                    if (value is string ns && ns.Trim().Length == 0) return false;
                    value = System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
                if (target == typeof(DateTime) && value is string ds && DateTime.TryParse(ds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) { value = d; return true; }
                if (target == typeof(TimeSpan) && value is string ts && TimeSpan.TryParse(ts, CultureInfo.InvariantCulture, out var t)) { value = t; return true; }
                if (target == typeof(Uri) && value is string us) { value = new Uri(us, UriKind.RelativeOrAbsolute); return true; }
            }
            catch (Exception) { }
            return false;
        }

        static MethodInfo FindImplicit(Type onType, Type from, Type to)
        {
            foreach (var m in onType.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name != "op_Implicit" || m.ReturnType != to) continue;
                var ps = m.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m;
            }
            return null;
        }
    }

    public abstract class BindingBase
    {
        BindingMode mode = BindingMode.Default;
        public BindingMode Mode { get => mode; set => mode = value; }
        public string StringFormat { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public Binding() { }
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }
        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
    }

    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty property;
        public readonly BindingBase Binding;
        readonly List<(INotifyPropertyChanged obj, PropertyChangedEventHandler handler)> subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object context;

        public BindingExpression(BindableObject target, BindableProperty property, BindingBase binding)
        {
            this.target = target;
            this.property = property;
            Binding = binding;
        }

        public BindingMode RealizedMode => Binding.Mode == BindingMode.Default ? property.DefaultBindingMode : Binding.Mode;

        string Path => (Binding as Binding)?.Path;
        IValueConverter Converter => (Binding as Binding)?.Converter;
        object ConverterParameter => (Binding as Binding)?.ConverterParameter;

        object Source
        {
            get
            {
                var b = Binding as Binding;
                if (b?.Source != null) return b.Source;
                return context;
            }
        }

        public void Apply(object ctx)
        {
            context = ctx;
            var mode = RealizedMode;
            Unsubscribe();
            if (mode == BindingMode.OneWayToSource)
            {
                PushBack(target.GetValue(property));
                return;
            }
            Update(mode != BindingMode.OneTime);
        }

        public void Unapply()
        {
            Unsubscribe();
            context = null;
        }

        void Unsubscribe()
        {
            foreach (var (obj, h) in subscriptions) obj.PropertyChanged -= h;
            subscriptions.Clear();
        }

        void Update(bool subscribe)
        {
            var source = Source;
            object value;
            bool ok = Resolve(source, subscribe, false, out value, out _, out _);
            if (Binding is Binding)
            {
                if (ok && Converter != null)
                    value = Converter.Convert(value, property.ReturnType, ConverterParameter, CultureInfo.CurrentUICulture);
                if (ok && Binding.StringFormat != null && value != null)
                    value = string.Format(CultureInfo.CurrentCulture, Binding.StringFormat, value);
            }
            if (!ok || ReferenceEquals(value, BindableProperty.UnsetValue))
                value = Binding.FallbackValue ?? property.DefaultValue;
            else if (value == null && Binding.TargetNullValue != null)
                value = Binding.TargetNullValue;
            if (!BindableObject.TryConvert(ref value, property.ReturnType))
                value = Binding.FallbackValue ?? property.DefaultValue;
            target.SetValueFromBinding(property, value);
        }

        public void PushBack(object value)
        {
            var mode = RealizedMode;
            if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource) return;
            var source = Source;
            if (source == null) return;
            if (!Resolve(source, false, true, out object owner, out PathPart last, out Type lastType) || owner == null || last == null) return;
            if (Converter != null) value = Converter.ConvertBack(value, lastType ?? typeof(object), ConverterParameter, CultureInfo.CurrentUICulture);
            if (lastType != null && !ConvertBack(ref value, lastType)) return;
            try { last.Set(owner, value); } catch (Exception) { }
        }

        static bool ConvertBack(ref object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null) return !type.IsValueType || target != type;
            if (target.IsInstanceOfType(value)) return true;
            if (value is string s && (target.IsPrimitive || target == typeof(decimal)))
            {
                if (target == typeof(bool)) { if (bool.TryParse(s, out var b)) { value = b; return true; } return false; }
                if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var dv))
                {
                    try { value = System.Convert.ChangeType(dv, target, CultureInfo.InvariantCulture); return true; } catch (Exception) { return false; }
                }
                return false;
            }
            return BindableObject.TryConvert(ref value, type);
        }

        bool Resolve(object source, bool subscribe, bool stopBeforeLast, out object value, out PathPart lastPart, out Type lastType)
        {
            var parts = PathPart.Parse(Path);
            value = source;
            lastPart = null;
            lastType = null;
            int n = stopBeforeLast ? parts.Count - 1 : parts.Count;
            if (stopBeforeLast && parts.Count == 0) return false;
            for (int i = 0; i < parts.Count; i++)
            {
                if (value == null) return i == 0 && parts.Count == 0;
                var part = parts[i];
                if (subscribe && value is INotifyPropertyChanged npc) Subscribe(npc, part);
                if (i == n)
                {
                    lastPart = part;
                    lastType = part.GetMemberType(value);
                    return true;
                }
                if (!part.TryGet(value, out value)) return false;
            }
            return true;
        }

        void Subscribe(INotifyPropertyChanged npc, PathPart part)
        {
            PropertyChangedEventHandler h = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == part.Name || (part.IsIndexer && (e.PropertyName == "Item[]" || e.PropertyName == "Item" || e.PropertyName == "Item[" + part.Index + "]")))
                    OnSourceChanged();
            };
            // The handler is attached with a strong reference. The source object keeps this
            // expression and its target alive until Unsubscribe runs. Xamarin.Forms listens
            // through weak proxies, so a bound source does not keep its target alive.
            npc.PropertyChanged += h;
            subscriptions.Add((npc, h));
        }

        bool updating;
        void OnSourceChanged()
        {
            if (updating) return;
            updating = true;
            try
            {
                Unsubscribe();
                if (RealizedMode == BindingMode.OneWayToSource) return;
                Update(true);
            }
            finally { updating = false; }
        }
    }

    sealed class PathPart
    {
        public string Name;
        public string Index;
        public bool IsIndexer => Index != null;

        static readonly Dictionary<string, List<PathPart>> cache = new Dictionary<string, List<PathPart>>();

        public static List<PathPart> Parse(string path)
        {
            path = path?.Trim() ?? "";
            lock (cache)
            {
                if (cache.TryGetValue(path, out var l)) return l;
                l = new List<PathPart>();
                if (path != "" && path != ".")
                {
                    foreach (var raw in path.Split('.'))
                    {
                        var seg = raw.Trim();
                        if (seg.Length == 0) continue;
                        int b = seg.IndexOf('[');
                        if (b < 0) { l.Add(new PathPart { Name = seg }); continue; }
                        if (b > 0) l.Add(new PathPart { Name = seg.Substring(0, b) });
                        while (b >= 0)
                        {
                            int e = seg.IndexOf(']', b);
                            l.Add(new PathPart { Name = "Item", Index = seg.Substring(b + 1, e - b - 1).Trim() });
                            b = seg.IndexOf('[', e);
                        }
                    }
                }
                cache[path] = l;
                return l;
            }
        }

        static PropertyInfo FindProperty(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static PropertyInfo FindIndexer(Type t, out object key, string index)
        {
            key = null;
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var ps = p.GetIndexParameters();
                if (ps.Length != 1) continue;
                var pt = ps[0].ParameterType;
                if (pt == typeof(int) && int.TryParse(index, out int i)) { key = i; return p; }
                if (pt == typeof(string) || pt == typeof(object)) { key = index; return p; }
            }
            return null;
        }

        public bool TryGet(object obj, out object value)
        {
            value = null;
            if (IsIndexer)
            {
                if (obj is IList list && int.TryParse(Index, out int i)) { if (i < 0 || i >= list.Count) return false; value = list[i]; return true; }
                if (obj is IDictionary d) { value = d.Contains(Index) ? d[Index] : null; return true; }
                var ip = FindIndexer(obj.GetType(), out var key, Index);
                if (ip == null) return false;
                try { value = ip.GetValue(obj, new[] { key }); return true; } catch (Exception) { return false; }
            }
            var p = FindProperty(obj.GetType(), Name);
            if (p != null && p.CanRead)
            {
                try { value = p.GetValue(obj); return true; }
                catch (TargetInvocationException) { return false; }
            }
            if (obj is IDictionary<string, object> sd) { sd.TryGetValue(Name, out value); return true; }
            if (obj is IDictionary od) { value = od.Contains(Name) ? od[Name] : null; return true; }
            var sp = FindIndexer(obj.GetType(), out var k, Name);
            if (sp != null && k is string)
            {
                try { value = sp.GetValue(obj, new[] { k }); return true; } catch (Exception) { return false; }
            }
            return false;
        }

        public Type GetMemberType(object obj)
        {
            if (IsIndexer)
            {
                var ip = FindIndexer(obj.GetType(), out _, Index);
                return ip?.PropertyType ?? typeof(object);
            }
            return FindProperty(obj.GetType(), Name)?.PropertyType ?? (obj is IDictionary ? typeof(object) : null);
        }

        public void Set(object obj, object value)
        {
            if (IsIndexer)
            {
                if (obj is IList list && int.TryParse(Index, out int i)) { list[i] = value; return; }
                if (obj is IDictionary d) { d[Index] = value; return; }
                var ip = FindIndexer(obj.GetType(), out var key, Index);
                if (ip != null && ip.CanWrite) ip.SetValue(obj, value, new[] { key });
                return;
            }
            var p = FindProperty(obj.GetType(), Name);
            if (p != null && p.CanWrite && p.SetMethod.IsPublic) { p.SetValue(obj, value); return; }
            if (obj is IDictionary<string, object> sd) { sd[Name] = value; return; }
            if (obj is IDictionary od) od[Name] = value;
        }
    }
}
