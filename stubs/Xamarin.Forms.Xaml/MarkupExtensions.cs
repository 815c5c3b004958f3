// Stand-in for Xamarin.Forms.Xaml's markup extensions: {StaticResource}, {DynamicResource}, {Binding}, {x:Static}, {x:Type}, {x:Null}, {x:Reference}, x:Array.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Xaml.Internals;

namespace Xamarin.Forms.Xaml
{
    [ContentProperty("Key")]
    public sealed class StaticResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key == null) throw new XamlParseException("you must specify a key in {StaticResource}", XamlTypes.LineInfo(serviceProvider));
            if (!XamlTypes.TryFindResource(serviceProvider, Key, out var value))
                throw new XamlParseException($"StaticResource not found for key {Key}", XamlTypes.LineInfo(serviceProvider));
            return XamlTypes.ForTarget(value, serviceProvider);
        }
    }

    [ContentProperty("Key")]
    public sealed class DynamicResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }

        // Resources do not change after loading here: the value found now (or null when the key is unknown yet).
        public object ProvideValue(IServiceProvider serviceProvider) =>
            Key != null && XamlTypes.TryFindResource(serviceProvider, Key, out var value) ? XamlTypes.ForTarget(value, serviceProvider) : null;
    }

    /// <summary>
    /// The library's BindingExtension also has UpdateSourceEventName, which this stub lacks.
    /// </summary>
    [ContentProperty("Path")]
    public sealed class BindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = ".";
        public BindingMode Mode { get; set; } = BindingMode.Default;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }
        public object Source { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) =>
            new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source) { TargetNullValue = TargetNullValue, FallbackValue = FallbackValue };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty("Member")]
    public class StaticExtension : IMarkupExtension
    {
        public string Member { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            if (resolver == null) throw new ArgumentException("No IXamlTypeResolver in IServiceProvider");
            if (string.IsNullOrEmpty(Member) || Member.IndexOf('.') < 0) throw new XamlParseException("Syntax for x:Static is [Member=][prefix:]typeName.staticMemberName", XamlTypes.LineInfo(serviceProvider));
            int dot = Member.LastIndexOf('.');
            var type = resolver.Resolve(Member.Substring(0, dot), serviceProvider);
            var name = Member.Substring(dot + 1);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var field = type.GetField(name, flags);
            if (field != null) return field.GetValue(null);
            var prop = type.GetProperty(name, flags);
            if (prop != null) return prop.GetValue(null);
            throw new XamlParseException($"No static member found for {Member}", XamlTypes.LineInfo(serviceProvider));
        }
    }

    [ContentProperty("TypeName")]
    public class TypeExtension : IMarkupExtension<Type>
    {
        public string TypeName { get; set; }

        public Type ProvideValue(IServiceProvider serviceProvider)
        {
            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            if (resolver == null) throw new ArgumentException("No IXamlTypeResolver in IServiceProvider");
            return resolver.Resolve(TypeName, serviceProvider);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class NullExtension : IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider) => null;
    }

    [ContentProperty("Name")]
    public class ReferenceExtension : IMarkupExtension
    {
        public string Name { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var provider = serviceProvider?.GetService(typeof(IReferenceProvider)) as IReferenceProvider;
            var value = provider?.FindByName(Name);
            if (value == null) throw new XamlParseException($"Can not find the object referenced by `{Name}`", XamlTypes.LineInfo(serviceProvider));
            return value;
        }
    }

    [ContentProperty("Items")]
    public class ArrayExtension : IMarkupExtension<Array>
    {
        public ArrayExtension() { Items = new List<object>(); }
        public IList Items { get; }
        public Type Type { get; set; }

        public Array ProvideValue(IServiceProvider serviceProvider)
        {
            if (Type == null) throw new InvalidOperationException("Type argument mandatory for x:Array extension");
            var array = Array.CreateInstance(Type, Items.Count);
            for (int i = 0; i < Items.Count; i++) array.SetValue(XamlTypes.Coerce(Items[i], Type), i);
            return array;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
