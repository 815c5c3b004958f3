// Stand-in for Xamarin.Forms' type converters: the text of a XAML attribute to Color, Thickness, LayoutOptions, GridLength, font size, ...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public interface IExtendedTypeConverter
    {
        object ConvertFromInvariantString(string value, IServiceProvider serviceProvider);
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TypeConverterAttribute : Attribute
    {
        public TypeConverterAttribute(Type type) { ConverterTypeName = type.AssemblyQualifiedName; ConverterType = type; }
        public TypeConverterAttribute(string typeName) { ConverterTypeName = typeName; ConverterType = Type.GetType(typeName); }
        public string ConverterTypeName { get; }
        internal Type ConverterType { get; }
    }

    public abstract class TypeConverter
    {
        public virtual object ConvertFromInvariantString(string value) =>
            throw new NotSupportedException($"{GetType().Name} does not convert \"{value}\"");

        internal static double[] Numbers(string value, string what)
        {
            try { return value.Split(',').Select(p => double.Parse(p.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture)).ToArray(); }
            catch (FormatException) { throw new InvalidOperationException($"Cannot convert \"{value}\" into {what}"); }
        }
    }

    public class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value?.Trim();
            if (string.IsNullOrEmpty(v)) throw new InvalidOperationException($"Cannot convert \"{value}\" into Color");
            if (v.StartsWith("#")) return FromHex(v);
            if (v.StartsWith("Color.", StringComparison.OrdinalIgnoreCase)) v = v.Substring(6);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase;
            var field = typeof(Color).GetField(v, flags);
            if (field != null && field.FieldType == typeof(Color)) return field.GetValue(null);
            var prop = typeof(Color).GetProperty(v, flags);
            if (prop != null && prop.PropertyType == typeof(Color)) return prop.GetValue(null);
            throw new InvalidOperationException($"Cannot convert \"{value}\" into Color");
        }

        static Color FromHex(string hex)
        {
            var h = hex.Substring(1);
            if (h.Length == 3 || h.Length == 4) h = string.Concat(h.Select(c => new string(c, 2)));
            if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var n))
                throw new InvalidOperationException($"Cannot convert \"{hex}\" into Color");
            double a = h.Length == 8 ? (n >> 24) / 255.0 : 1.0;
            return new Color(((n >> 16) & 0xff) / 255.0, ((n >> 8) & 0xff) / 255.0, (n & 0xff) / 255.0, a);
        }
    }

    public class ThicknessTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value ?? "", "Thickness");
            switch (n.Length)
            {
                case 1: return new Thickness(n[0], n[0], n[0], n[0]);
                case 2: return new Thickness(n[0], n[1], n[0], n[1]);
                case 4: return new Thickness(n[0], n[1], n[2], n[3]);
                default: throw new InvalidOperationException($"Cannot convert \"{value}\" into Thickness");
            }
        }
    }

    public class CornerRadiusTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value ?? "", "CornerRadius");
            switch (n.Length)
            {
                case 1: return new CornerRadius(n[0]);
                case 4: return new CornerRadius(n[0], n[1], n[2], n[3]);
                default: throw new InvalidOperationException($"Cannot convert \"{value}\" into CornerRadius");
            }
        }
    }

    public class LayoutOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value?.Trim() ?? "";
            if (v.StartsWith("LayoutOptions.")) v = v.Substring(14);
            switch (v)
            {
                case "Start": return LayoutOptions.Start;
                case "Center": return LayoutOptions.Center;
                case "End": return LayoutOptions.End;
                case "Fill": return LayoutOptions.Fill;
                case "StartAndExpand": return LayoutOptions.StartAndExpand;
                case "CenterAndExpand": return LayoutOptions.CenterAndExpand;
                case "EndAndExpand": return LayoutOptions.EndAndExpand;
                case "FillAndExpand": return LayoutOptions.FillAndExpand;
            }
            throw new InvalidOperationException($"Cannot convert \"{value}\" into LayoutOptions");
        }
    }

    public class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value?.Trim() ?? "";
            if (v.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return new GridLength(1, GridUnitType.Auto);
            if (v == "*") return new GridLength(1, GridUnitType.Star);
            if (v.EndsWith("*") && double.TryParse(v.Substring(0, v.Length - 1), NumberStyles.Number, CultureInfo.InvariantCulture, out var star))
                return new GridLength(star, GridUnitType.Star);
            if (double.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out var length))
                return new GridLength(length, GridUnitType.Absolute);
            throw new InvalidOperationException($"Cannot convert \"{value}\" into GridLength");
        }
    }

    public class FontSizeConverter : TypeConverter, IExtendedTypeConverter
    {
        public override object ConvertFromInvariantString(string value) => ToSize(value, typeof(Label));

        object IExtendedTypeConverter.ConvertFromInvariantString(string value, IServiceProvider serviceProvider)
        {
            var target = (serviceProvider?.GetService(typeof(Xaml.IProvideValueTarget)) as Xaml.IProvideValueTarget)?.TargetObject;
            return ToSize(value, target is Setter || target == null ? typeof(Label) : target.GetType());
        }

        static double ToSize(string value, Type targetType)
        {
            var v = value?.Trim() ?? "";
            if (double.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out var size)) return size;
            if (v.StartsWith("NamedSize.")) v = v.Substring(10);
            if (Enum.TryParse(v, true, out NamedSize named)) return Device.GetNamedSize(named, targetType);
            throw new InvalidOperationException($"Cannot convert \"{value}\" into font size");
        }
    }

    public class FontAttributesConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var result = FontAttributes.None;
            foreach (var part in (value ?? "").Split(',', '|').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                if (!Enum.TryParse(part.StartsWith("FontAttributes.") ? part.Substring(15) : part, true, out FontAttributes one))
                    throw new InvalidOperationException($"Cannot convert \"{value}\" into FontAttributes");
                result |= one;
            }
            return result;
        }
    }

    public class TextAlignmentConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value?.Trim() ?? "";
            if (v.StartsWith("TextAlignment.")) v = v.Substring(14);
            if (v.Equals("Left", StringComparison.OrdinalIgnoreCase)) return TextAlignment.Start;
            if (v.Equals("Right", StringComparison.OrdinalIgnoreCase)) return TextAlignment.End;
            if (v.Equals("Middle", StringComparison.OrdinalIgnoreCase)) return TextAlignment.Center;
            if (Enum.TryParse(v, true, out TextAlignment alignment)) return alignment;
            throw new InvalidOperationException($"Cannot convert \"{value}\" into TextAlignment");
        }
    }

    public class ImageSourceConverter : TypeConverter
    {
        /// <summary>
        /// Every non-blank string becomes a file image source in this stub; Xamarin.Forms instead
        /// turns an absolute URI whose scheme is not file into a URI image source.
        /// </summary>
        public override object ConvertFromInvariantString(string value) =>
            string.IsNullOrWhiteSpace(value) ? null : ImageSource.FromFile(value.Trim());
    }

    public class KeyboardTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value?.Trim() ?? "";
            if (v.StartsWith("Keyboard.")) v = v.Substring(9);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;
            var prop = typeof(Keyboard).GetProperty(v, flags);
            if (prop != null && typeof(Keyboard).IsAssignableFrom(prop.PropertyType)) return prop.GetValue(null);
            var field = typeof(Keyboard).GetField(v, flags);
            if (field != null && typeof(Keyboard).IsAssignableFrom(field.FieldType)) return field.GetValue(null);
            throw new InvalidOperationException($"Cannot convert \"{value}\" into Keyboard");
        }
    }

    public class RectangleTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value ?? "", "Rectangle");
            if (n.Length != 4) throw new InvalidOperationException($"Cannot convert \"{value}\" into Rectangle");
            return new Rectangle(n[0], n[1], n[2], n[3]);
        }
    }

    public class PointTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value ?? "", "Point");
            if (n.Length != 2) throw new InvalidOperationException($"Cannot convert \"{value}\" into Point");
            return new Point(n[0], n[1]);
        }
    }

    public class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) =>
            value == null ? null : value.Split(',').Select(p => p.Trim()).ToList();
    }
}
