// Stand-in for Xamarin.Forms.Xaml's type and value services: XAML type names to CLR types, text to values, resource lookup.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Xamarin.Forms.Xaml
{
    internal static class XamlTypes
    {
        public const string XFUri = "http://xamarin.com/schemas/2014/forms";
        public const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        public const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly ConcurrentDictionary<string, Type> found = new ConcurrentDictionary<string, Type>();

        static readonly Dictionary<string, Type> xTypes = new Dictionary<string, Type>
        {
            ["String"] = typeof(string), ["Object"] = typeof(object), ["Boolean"] = typeof(bool), ["Char"] = typeof(char),
            ["Byte"] = typeof(byte), ["Int16"] = typeof(short), ["Int32"] = typeof(int), ["Int64"] = typeof(long),
            ["Single"] = typeof(float), ["Double"] = typeof(double), ["Decimal"] = typeof(decimal),
            ["TimeSpan"] = typeof(TimeSpan), ["DateTime"] = typeof(DateTime), ["Uri"] = typeof(Uri),
            ["Array"] = typeof(ArrayExtension), ["ArrayExtension"] = typeof(ArrayExtension),
            ["Null"] = typeof(NullExtension), ["NullExtension"] = typeof(NullExtension),
            ["Static"] = typeof(StaticExtension), ["StaticExtension"] = typeof(StaticExtension),
            ["Type"] = typeof(TypeExtension), ["TypeExtension"] = typeof(TypeExtension),
            ["Reference"] = typeof(ReferenceExtension), ["ReferenceExtension"] = typeof(ReferenceExtension),
        };

        // The CLR type a XAML element name stands for: the forms xmlns maps to Xamarin.Forms(.Xaml), "clr-namespace:NS;assembly=.."
        // to NS (every assembly loaded is searched, the assembly name is not needed), the x: xmlns to the primitives.
        public static Type Resolve(string xmlns, string name, Type[] typeArgs, Assembly preferred)
        {
            if (xmlns == X2009 || xmlns == X2006) return xTypes.TryGetValue(name, out var x) ? x : FindType("Xamarin.Forms.Xaml." + name, null);
            string[] namespaces;
            if (xmlns == XFUri) namespaces = new[] { "Xamarin.Forms", "Xamarin.Forms.Xaml" };
            else if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal)) namespaces = new[] { xmlns.Substring(14).Split(';')[0].Trim() };
            else if (xmlns.StartsWith("using:", StringComparison.Ordinal)) namespaces = new[] { xmlns.Substring(6).Trim() };
            else return null;
            var clrName = typeArgs != null && typeArgs.Length > 0 ? name + "`" + typeArgs.Length : name;
            foreach (var ns in namespaces)
            {
                var type = FindType(ns.Length == 0 ? clrName : ns + "." + clrName, preferred);
                if (type == null) continue;
                return type.IsGenericTypeDefinition && typeArgs != null ? type.MakeGenericType(typeArgs) : type;
            }
            return null;
        }

        static Type FindType(string fullName, Assembly preferred)
        {
            if (found.TryGetValue(fullName, out var type)) return type;
            type = preferred?.GetType(fullName);
            if (type == null)
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.IsDynamic) continue;
                    type = asm.GetType(fullName);
                    if (type != null) break;
                }
            if (type != null) found[fullName] = type;
            return type;
        }

        public static IXmlLineInfo LineInfo(IServiceProvider sp) =>
            (sp?.GetService(typeof(IXmlLineInfoProvider)) as IXmlLineInfoProvider)?.XmlLineInfo;

        // The type of the property a markup extension's value goes to (a Setter's Value takes its Property's type).
        public static Type TargetType(IServiceProvider sp)
        {
            var target = sp?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            switch (target?.TargetProperty)
            {
                case BindableProperty bp: return bp.ReturnType;
                case PropertyInfo pi:
                    if (target.TargetObject is Setter setter && pi.Name == "Value" && setter.Property != null) return setter.Property.ReturnType;
                    return pi.PropertyType;
                default: return null;
            }
        }

        public static object ForTarget(object value, IServiceProvider sp)
        {
            var target = TargetType(sp);
            if (target == null || target == typeof(object)) return value is IPlatformValue pv ? pv.PlatformValue : value;
            return Coerce(value, target);
        }

        public static bool TryFindResource(IServiceProvider sp, string key, out object value)
        {
            var target = sp?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            IEnumerable<object> parents = (target as IProvideParentValues)?.ParentObjects ?? (target != null ? new[] { target.TargetObject } : new object[0]);
            return TryFindResource(parents, key, out value);
        }

        // StaticResource lookup: the objects being built (innermost first), the parents of the outermost element, then the application.
        public static bool TryFindResource(IEnumerable<object> parents, string key, out object value)
        {
            Element last = null;
            foreach (var o in parents)
            {
                if (TryIn(o, key, out value)) return true;
                if (o is Element e) last = e;
            }
            for (var e = last?.Parent; e != null; e = e.Parent)
                if (TryIn(e, key, out value)) return true;
            if (Application.Current != null && TryIn(Application.Current, key, out value)) return true;
            value = null;
            return false;
        }

        static bool TryIn(object o, string key, out object value)
        {
            value = null;
            var rd = o as ResourceDictionary ?? (o as VisualElement)?.ResourcesIfAny ?? (o as Application)?.ResourcesIfAny;
            return rd != null && rd.TryGetValue(key, out value);
        }

        // A value made to fit a property type: converted from text, unwrapped from OnPlatform, implicit operators, numeric changes.
        public static object Coerce(object value, Type target)
        {
            if (target == null) return value;
            if (value == null) return target.IsValueType && Nullable.GetUnderlyingType(target) == null ? Activator.CreateInstance(target) : null;
            if (target.IsInstanceOfType(value)) return value;
            if (value is string s) return FromString(s, target, null, null, null);
            var implicitOp = FindImplicit(value.GetType(), value.GetType(), target) ?? FindImplicit(target, value.GetType(), target);
            if (implicitOp != null) return implicitOp.Invoke(null, new[] { value });
            if (value is IPlatformValue pv) return Coerce(pv.PlatformValue, target);
            var underlying = Nullable.GetUnderlyingType(target) ?? target;
            if (underlying.IsEnum && value is IConvertible) return Enum.ToObject(underlying, value);
            if (value is IConvertible && (underlying.IsPrimitive || underlying == typeof(decimal)))
                return System.Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
            return value;
        }

        static MethodInfo FindImplicit(Type on, Type from, Type to) =>
            on.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m =>
                m.Name == "op_Implicit" && to.IsAssignableFrom(m.ReturnType) && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));

        // Text of an attribute to a value of the property's type: the property's or type's [TypeConverter], then the built-in converters.
        public static object FromString(string text, Type target, string propertyName, MemberInfo member, Func<IServiceProvider> services)
        {
            if (target == typeof(string) || target == typeof(object)) return text;
            var nullable = Nullable.GetUnderlyingType(target);
            if (nullable != null)
            {
                if (string.IsNullOrWhiteSpace(text) || text.Trim() == "null") return null;
                target = nullable;
            }
            var converterType = member?.GetCustomAttribute<TypeConverterAttribute>()?.ConverterType
                ?? target.GetCustomAttribute<TypeConverterAttribute>()?.ConverterType
                ?? BuiltIn(target, propertyName);
            if (converterType != null)
            {
                var converter = Activator.CreateInstance(converterType);
                if (converter is IExtendedTypeConverter extended) return extended.ConvertFromInvariantString(text, services?.Invoke());
                if (converter is TypeConverter tc) return tc.ConvertFromInvariantString(text);
            }
            var v = text.Trim();
            if (target == typeof(Type))
            {
                var resolver = services?.Invoke()?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
                if (resolver == null) throw new XamlParseException($"Cannot resolve type \"{text}\" here");
                return resolver.Resolve(v);
            }
            if (target.IsEnum)
            {
                var parts = v.Split(',', '|').Select(p => p.Trim()).Select(p => p.StartsWith(target.Name + ".") ? p.Substring(target.Name.Length + 1) : p);
                return Enum.Parse(target, string.Join(",", parts), true);
            }
            if (target == typeof(bool)) return bool.Parse(v);
            if (target == typeof(char)) return v.Length > 0 ? v[0] : '\0';
            if (target == typeof(TimeSpan)) return TimeSpan.Parse(v, CultureInfo.InvariantCulture);
            if (target == typeof(DateTime)) return DateTime.Parse(v, CultureInfo.InvariantCulture);
            if (target == typeof(Uri)) return new Uri(v, UriKind.RelativeOrAbsolute);
            if (target.IsPrimitive || target == typeof(decimal)) return System.Convert.ChangeType(v, target, CultureInfo.InvariantCulture);
            var implicitOp = FindImplicit(target, typeof(string), target);
            if (implicitOp != null) return implicitOp.Invoke(null, new object[] { text });
            var parse = target.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            if (parse != null && target.IsAssignableFrom(parse.ReturnType)) return parse.Invoke(null, new object[] { v });
            throw new XamlParseException($"Cannot convert \"{text}\" into {target.FullName}");
        }

        static Type BuiltIn(Type target, string propertyName)
        {
            if (target == typeof(double) && propertyName != null && propertyName.EndsWith("FontSize", StringComparison.Ordinal)) return typeof(FontSizeConverter);
            if (target == typeof(Color)) return typeof(ColorTypeConverter);
            if (target == typeof(Thickness)) return typeof(ThicknessTypeConverter);
            if (target == typeof(CornerRadius)) return typeof(CornerRadiusTypeConverter);
            if (target == typeof(LayoutOptions)) return typeof(LayoutOptionsConverter);
            if (target == typeof(GridLength)) return typeof(GridLengthTypeConverter);
            if (target == typeof(Rectangle)) return typeof(RectangleTypeConverter);
            if (target == typeof(Point)) return typeof(PointTypeConverter);
            if (target == typeof(FontAttributes)) return typeof(FontAttributesConverter);
            if (target == typeof(TextAlignment)) return typeof(TextAlignmentConverter);
            if (typeof(ImageSource).IsAssignableFrom(target)) return typeof(ImageSourceConverter);
            if (typeof(Keyboard).IsAssignableFrom(target)) return typeof(KeyboardTypeConverter);
            if (target.IsAssignableFrom(typeof(List<string>)) && target != typeof(object)) return typeof(ListStringTypeConverter);
            return null;
        }
    }
}
