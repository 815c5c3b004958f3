// Stand-in for Xamarin.Forms (headless object model): Element tree, name scopes, resources, styles, templates, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        public Type Implementor { get; }
    }

    /// <summary>
    /// The arguments are dropped here, whereas Xamarin.Forms keeps the effect type and name so the
    /// effect can be registered and resolved.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportEffectAttribute : Attribute
    {
        public ExportEffectAttribute(Type effectType, string uniqueName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ResolutionGroupNameAttribute : Attribute
    {
        public ResolutionGroupNameAttribute(string name) { }
    }

    /// <summary>
    /// The font file name is dropped here, unlike Xamarin.Forms, which keeps it to register the
    /// font.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportFontAttribute : Attribute
    {
        public ExportFontAttribute(string fontFileName) { }
        public string Alias { get; set; }
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) { Element = element; }
        public Element Element { get; }
    }

    public class Element : BindableObject
    {
        static readonly IReadOnlyList<Element> none = new Element[0];
        Element parent;
        readonly Dictionary<BindableProperty, string> dynamicResources = new Dictionary<BindableProperty, string>();

        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        public Guid Id { get; } = Guid.NewGuid();
        public string StyleId { get; set; }
        public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
        public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
        /// <summary>
        /// A plain list in this stub: adding an effect does not attach it or set its Element,
        /// unlike Xamarin.Forms.
        /// </summary>
        public IList<Effect> Effects { get; } = new List<Effect>();

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;
        public event EventHandler<ElementEventArgs> DescendantAdded;
        public event EventHandler<ElementEventArgs> DescendantRemoved;

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value) return;
                OnParentSetting();
                OnPropertyChanging(nameof(Parent));
                parent = value;
                SetInheritedBindingContext(this, parent?.BindingContext);
                if (parent != null) ResourcesChanged();
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
            }
        }

        protected virtual void OnParentSetting() { }
        protected virtual void OnParentSet() { }

        public virtual IReadOnlyList<Element> LogicalChildren => none;

        internal virtual IEnumerable<BindableObject> BindingChildren()
        {
            foreach (var c in LogicalChildren) yield return c;
        }

        protected override void OnBindingContextChanged()
        {
            var ctx = BindingContext;
            foreach (var c in BindingChildren().ToList()) SetInheritedBindingContext(c, ctx);
            base.OnBindingContextChanged();
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
            for (var e = this; e != null; e = e.parent) e.DescendantAdded?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child)
        {
            if (child.Parent == this) child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
            for (var e = this; e != null; e = e.parent) e.DescendantRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        internal void AddLogicalChild(Element child) { if (child != null) OnChildAdded(child); }
        internal void RemoveLogicalChild(Element child) { if (child != null) OnChildRemoved(child); }

        public IEnumerable<Element> Descendants()
        {
            foreach (var c in LogicalChildren)
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null)
                {
                    var o = scope.FindByName(name);
                    if (o != null) return o;
                }
            }
            return null;
        }

        void ApplyDynamicResources()
        {
            foreach (var kv in dynamicResources.ToList())
                if (TryGetResource(kv.Value, out var v)) SetValueFromStyle(kv.Key, v);
        }

        public bool TryGetResource(string key, out object value)
        {
            for (Element e = this; e != null; e = e.parent)
            {
                ResourceDictionary rd = (e as VisualElement)?.ResourcesIfAny ?? (e as Application)?.ResourcesIfAny;
                if (rd != null && rd.TryGetValue(key, out value)) return true;
            }
            var app = Application.Current;
            if (app?.ResourcesIfAny != null && app.ResourcesIfAny.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        internal virtual void ApplyImplicitStyle() { }

        // The children that exist already (items views do not build their rows for this).
        internal virtual IEnumerable<Element> ExistingChildren => LogicalChildren;

        // Resources reachable from here may have changed: implicit styles and dynamic resources of this subtree look again.
        internal void ResourcesChanged()
        {
            ApplyImplicitStyle();
            ApplyDynamicResources();
            foreach (var c in ExistingChildren.ToList()) c.ResourcesChanged();
        }
    }

    public abstract class Effect
    {
        public string ResolveId { get; protected set; }
        public Element Element { get; internal set; }
        public bool IsAttached { get; internal set; }
        /// <summary>
        /// Always gives an effect that does nothing, whereas Xamarin.Forms first looks for an
        /// effect registered under the name.
        /// </summary>
        public static Effect Resolve(string name) => new NullEffect { ResolveId = name };
        sealed class NullEffect : Effect { }
    }

    public class RoutingEffect : Effect
    {
        protected RoutingEffect(string effectId) { ResolveId = effectId; }
    }

    public class NavigableElement : Element
    {
        NavigationProxy navigation;

        public static readonly BindableProperty NavigationProperty = BindableProperty.Create(nameof(Navigation), typeof(INavigation), typeof(NavigableElement), null);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => ((NavigableElement)b).OnStyleChanged((Style)o, (Style)n));

        public INavigation Navigation => navigation ?? (navigation = new NavigationProxy(this));

        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }

        Style implicitStyle;

        void OnStyleChanged(Style old, Style now)
        {
            now?.Apply(this);
        }

        internal override void ApplyImplicitStyle()
        {
            if (Style != null) return;
            for (var t = GetType(); t != null && t != typeof(NavigableElement); t = t.BaseType)
            {
                if (TryGetResource(t.FullName, out var v) && v is Style s && (t == GetType() || s.ApplyToDerivedTypes))
                {
                    if (s == implicitStyle) return;
                    implicitStyle = s;
                    s.Apply(this);
                    return;
                }
            }
        }
    }

    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal void Apply(BindableObject target)
        {
            if (Property == null) return;
            if (Value is BindingBase b) target.SetBindingFromStyle(Property, b);
            else target.SetValueFromStyle(Property, Value);
        }
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public Style BasedOn { get; set; }
        public string Class { get; set; }
        public bool ApplyToDerivedTypes { get; set; }

        internal void Apply(BindableObject target)
        {
            var seen = new HashSet<BindableProperty>();
            for (var s = this; s != null; s = s.BasedOn)
                foreach (var setter in s.Setters)
                    if (setter.Property != null && seen.Add(setter.Property)) setter.Apply(target);
        }
    }

    /// <summary>
    /// Empty in this stub: Xamarin.Forms behaviors have attach and detach hooks that run when added
    /// to or removed from an element's Behaviors.
    /// </summary>
    public abstract class Behavior : BindableObject { }
    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
    }

    public class ResourceDictionary : IDictionary<string, object>, IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> inner = new Dictionary<string, object>();
        readonly List<ResourceDictionary> merged = new List<ResourceDictionary>();

        public ICollection<ResourceDictionary> MergedDictionaries => merged;
        public Uri Source { get; set; }

        public void Add(string key, object value) => inner.Add(key, value);
        public void Add(Style style) => inner[style.TargetType.FullName] = style;
        public void Add(ResourceDictionary mergedResourceDictionary) => merged.Add(mergedResourceDictionary);

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out var v)) return v;
                throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            }
            set => inner[key] = value;
        }

        public bool TryGetValue(string key, out object value)
        {
            if (inner.TryGetValue(key, out value)) return true;
            for (int i = merged.Count - 1; i >= 0; i--)
                if (merged[i].TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public bool Remove(string key) => inner.Remove(key);
        public void Clear() => inner.Clear();
        public int Count => inner.Count;
        public bool IsReadOnly => false;
        public ICollection<string> Keys => inner.Keys;
        public ICollection<object> Values => inner.Values;
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => inner.Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)inner).Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)inner).CopyTo(array, arrayIndex);
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => inner.Remove(item.Key);
    }

    public abstract class ElementTemplate : IDataTemplate
    {
        Func<object> loadTemplate;
        internal ElementTemplate() { }
        internal ElementTemplate(Type type) { if (type == null) throw new ArgumentNullException(nameof(type)); loadTemplate = () => Activator.CreateInstance(type); }
        internal ElementTemplate(Func<object> loadTemplate) { this.loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

        public Func<object> LoadTemplate { get => loadTemplate; set => loadTemplate = value; }

        public object CreateContent()
        {
            if (loadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
            if (this is DataTemplateSelector) throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
            var o = loadTemplate();
            if (o is BindableObject b && this is DataTemplate dt) dt.ApplyTo(b);
            return o;
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) : base(type) { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

        public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();
        public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();

        public void SetBinding(BindableProperty property, BindingBase binding) { Values.Remove(property); Bindings[property] = binding; }
        public void SetValue(BindableProperty property, object value) { Bindings.Remove(property); Values[property] = value; }

        internal void ApplyTo(BindableObject b)
        {
            foreach (var kv in Values) b.SetValue(kv.Key, kv.Value);
            foreach (var kv in Bindings) b.SetBinding(kv.Key, kv.Value);
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var t = OnSelectTemplate(item, container);
            if (t is DataTemplateSelector) throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return t;
        }
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate() { }
        public ControlTemplate(Type type) : base(type) { }
        public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
    }

    internal static class TemplateHelpers
    {
        internal static DataTemplate Select(DataTemplate template, object item, BindableObject container)
        {
            while (template is DataTemplateSelector sel) template = sel.SelectTemplate(item, container);
            return template;
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    internal class ElementCollection<T> : ObservableCollection<T> where T : Element
    {
        readonly Element owner;
        public ElementCollection(Element owner) { this.owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            base.InsertItem(index, item);
            owner.AddLogicalChild(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            owner.RemoveLogicalChild(item);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            owner.RemoveLogicalChild(old);
            owner.AddLogicalChild(item);
        }

        protected override void ClearItems()
        {
            var old = this.ToList();
            base.ClearItems();
            foreach (var o in old) owner.RemoveLogicalChild(o);
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable.GetValue(NameScopeProperty) == null) bindable.SetValue(NameScopeProperty, value);
        }

        public object FindByName(string name) => names.TryGetValue(name, out var o) ? o : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            names[name] = scopedElement;
        }

        public void UnregisterName(string name) => names.Remove(name);
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
        public PreserveAttribute() { }
        public PreserveAttribute(bool allMembers, bool conditional) { AllMembers = allMembers; Conditional = conditional; }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class PlatformConfigurationMarker { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public sealed class AndroidSpecificMarker { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public sealed class IOSSpecificMarker { }
}
