// Stand-in for Xamarin.Forms (headless object model): value types (Color, Thickness, LayoutOptions, GridLength, ...), Keyboard and enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Xamarin.Forms
{
    public struct Color : IEquatable<Color>
    {
        readonly bool isDefault;
        Color(bool isDefault) { this.isDefault = isDefault; R = G = B = A = -1; }

        public Color(double r, double g, double b, double a)
        {
            isDefault = false;
            R = Clamp(r); G = Clamp(g); B = Clamp(b); A = Clamp(a);
        }
        public Color(double r, double g, double b) : this(r, g, b, 1) { }
        public Color(double value) : this(value, value, value, 1) { }

        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        public bool IsDefault => isDefault;

        public double Hue { get { ToHsl(out var h, out _, out _); return h; } }
        public double Saturation { get { ToHsl(out _, out var s, out _); return s; } }
        public double Luminosity { get { ToHsl(out _, out _, out var l); return l; } }

        public static Color Default => new Color(true);
        public static Color Accent { get; set; } = FromRgb(0x33, 0xB5, 0xE5);

        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
        public static Color FromRgb(double r, double g, double b) => new Color(r, g, b, 1);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
        public static Color FromUint(uint argb) => FromRgba((int)((argb >> 16) & 0xff), (int)((argb >> 8) & 0xff), (int)(argb & 0xff), (int)(argb >> 24));

        public static Color FromHex(string hex)
        {
            if (hex == null || hex.Length < 3) return Default;
            int idx = hex[0] == '#' ? 1 : 0;
            string h = hex.Substring(idx);
            int P(string s) => int.Parse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            int D(char c) => P(new string(c, 2));
            try
            {
                switch (h.Length)
                {
                    case 3: return FromRgb(D(h[0]), D(h[1]), D(h[2]));
                    case 4: return FromRgba(D(h[1]), D(h[2]), D(h[3]), D(h[0]));
                    case 6: return FromRgb(P(h.Substring(0, 2)), P(h.Substring(2, 2)), P(h.Substring(4, 2)));
                    case 8: return FromRgba(P(h.Substring(2, 2)), P(h.Substring(4, 2)), P(h.Substring(6, 2)), P(h.Substring(0, 2)));
                }
            }
            catch (FormatException) { }
            return Default;
        }

        public static Color FromHsla(double h, double s, double l, double a = 1)
        {
            double r = l, g = l, b = l;
            if (s != 0)
            {
                double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
                double p = 2 * l - q;
                double Hue2(double t)
                {
                    if (t < 0) t += 1;
                    if (t > 1) t -= 1;
                    if (t < 1 / 6.0) return p + (q - p) * 6 * t;
                    if (t < 0.5) return q;
                    if (t < 2 / 3.0) return p + (q - p) * (2 / 3.0 - t) * 6;
                    return p;
                }
                r = Hue2(h + 1 / 3.0); g = Hue2(h); b = Hue2(h - 1 / 3.0);
            }
            return new Color(r, g, b, a);
        }

        void ToHsl(out double h, out double s, out double l)
        {
            double max = Math.Max(R, Math.Max(G, B)), min = Math.Min(R, Math.Min(G, B));
            l = (max + min) / 2;
            if (max == min) { h = s = 0; return; }
            double d = max - min;
            s = l > 0.5 ? d / (2 - max - min) : d / (max + min);
            if (max == R) h = (G - B) / d + (G < B ? 6 : 0);
            else if (max == G) h = (B - R) / d + 2;
            else h = (R - G) / d + 4;
            h /= 6;
        }

        public Color AddLuminosity(double delta) { ToHsl(out var h, out var s, out var l); return FromHsla(h, s, Clamp(l + delta), A); }
        public Color WithLuminosity(double luminosity) { ToHsl(out var h, out var s, out _); return FromHsla(h, s, luminosity, A); }
        public Color WithHue(double hue) { ToHsl(out _, out var s, out var l); return FromHsla(hue, s, l, A); }
        public Color WithSaturation(double saturation) { ToHsl(out var h, out _, out var l); return FromHsla(h, saturation, l, A); }
        public Color MultiplyAlpha(double alpha) => new Color(R, G, B, A * alpha);

        public string ToHex()
        {
            if (isDefault) return null;
            int C(double v) => (int)Math.Round(v * 255);
            return $"#{C(A):X2}{C(R):X2}{C(G):X2}{C(B):X2}";
        }

        static Dictionary<string, Color> named;

        public static bool TryParse(string value, out Color color)
        {
            color = Default;
            if (string.IsNullOrWhiteSpace(value)) return false;
            value = value.Trim();
            if (value.StartsWith("#")) { color = FromHex(value); return !color.IsDefault; }
            if (value.StartsWith("Color.", StringComparison.Ordinal)) value = value.Substring(6);
            if (named == null)
            {
                var d = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
                foreach (var f in typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (f.FieldType == typeof(Color)) d[f.Name] = (Color)f.GetValue(null);
                d["Default"] = Default;
                named = d;
            }
            return named.TryGetValue(value, out color);
        }

        public bool Equals(Color other) => isDefault == other.isDefault && (isDefault || (R == other.R && G == other.G && B == other.B && A == other.A));
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => isDefault ? -1 : HashCode.Combine(R, G, B, A);
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => isDefault ? "[Color: Default]" : string.Format(CultureInfo.InvariantCulture, "[Color: A={0}, R={1}, G={2}, B={3}, Hue={4}, Saturation={5}, Luminosity={6}]", A, R, G, B, Hue, Saturation, Luminosity);

        public static implicit operator System.Drawing.Color(Color c) => c.isDefault ? System.Drawing.Color.Empty : System.Drawing.Color.FromArgb((int)(c.A * 255), (int)(c.R * 255), (int)(c.G * 255), (int)(c.B * 255));
        public static implicit operator Color(System.Drawing.Color c) => c.IsEmpty ? Default : FromRgba(c.R, c.G, c.B, c.A);

        public static readonly Color AliceBlue = FromRgb(240, 248, 255);
        public static readonly Color AntiqueWhite = FromRgb(250, 235, 215);
        public static readonly Color Aqua = FromRgb(0, 255, 255);
        public static readonly Color Aquamarine = FromRgb(127, 255, 212);
        public static readonly Color Azure = FromRgb(240, 255, 255);
        public static readonly Color Beige = FromRgb(245, 245, 220);
        public static readonly Color Bisque = FromRgb(255, 228, 196);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color BlanchedAlmond = FromRgb(255, 235, 205);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color BlueViolet = FromRgb(138, 43, 226);
        public static readonly Color Brown = FromRgb(165, 42, 42);
        public static readonly Color BurlyWood = FromRgb(222, 184, 135);
        public static readonly Color CadetBlue = FromRgb(95, 158, 160);
        public static readonly Color Chartreuse = FromRgb(127, 255, 0);
        public static readonly Color Chocolate = FromRgb(210, 105, 30);
        public static readonly Color Coral = FromRgb(255, 127, 80);
        public static readonly Color CornflowerBlue = FromRgb(100, 149, 237);
        public static readonly Color Cornsilk = FromRgb(255, 248, 220);
        public static readonly Color Crimson = FromRgb(220, 20, 60);
        public static readonly Color Cyan = FromRgb(0, 255, 255);
        public static readonly Color DarkBlue = FromRgb(0, 0, 139);
        public static readonly Color DarkCyan = FromRgb(0, 139, 139);
        public static readonly Color DarkGoldenrod = FromRgb(184, 134, 11);
        public static readonly Color DarkGray = FromRgb(169, 169, 169);
        public static readonly Color DarkGreen = FromRgb(0, 100, 0);
        public static readonly Color DarkKhaki = FromRgb(189, 183, 107);
        public static readonly Color DarkMagenta = FromRgb(139, 0, 139);
        public static readonly Color DarkOliveGreen = FromRgb(85, 107, 47);
        public static readonly Color DarkOrange = FromRgb(255, 140, 0);
        public static readonly Color DarkOrchid = FromRgb(153, 50, 204);
        public static readonly Color DarkRed = FromRgb(139, 0, 0);
        public static readonly Color DarkSalmon = FromRgb(233, 150, 122);
        public static readonly Color DarkSeaGreen = FromRgb(143, 188, 143);
        public static readonly Color DarkSlateBlue = FromRgb(72, 61, 139);
        public static readonly Color DarkSlateGray = FromRgb(47, 79, 79);
        public static readonly Color DarkTurquoise = FromRgb(0, 206, 209);
        public static readonly Color DarkViolet = FromRgb(148, 0, 211);
        public static readonly Color DeepPink = FromRgb(255, 20, 147);
        public static readonly Color DeepSkyBlue = FromRgb(0, 191, 255);
        public static readonly Color DimGray = FromRgb(105, 105, 105);
        public static readonly Color DodgerBlue = FromRgb(30, 144, 255);
        public static readonly Color Firebrick = FromRgb(178, 34, 34);
        public static readonly Color FloralWhite = FromRgb(255, 250, 240);
        public static readonly Color ForestGreen = FromRgb(34, 139, 34);
        public static readonly Color Fuchsia = FromRgb(255, 0, 255);
        public static readonly Color Gainsboro = FromRgb(220, 220, 220);
        public static readonly Color GhostWhite = FromRgb(248, 248, 255);
        public static readonly Color Gold = FromRgb(255, 215, 0);
        public static readonly Color Goldenrod = FromRgb(218, 165, 32);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color GreenYellow = FromRgb(173, 255, 47);
        public static readonly Color Honeydew = FromRgb(240, 255, 240);
        public static readonly Color HotPink = FromRgb(255, 105, 180);
        public static readonly Color IndianRed = FromRgb(205, 92, 92);
        public static readonly Color Indigo = FromRgb(75, 0, 130);
        public static readonly Color Ivory = FromRgb(255, 255, 240);
        public static readonly Color Khaki = FromRgb(240, 230, 140);
        public static readonly Color Lavender = FromRgb(230, 230, 250);
        public static readonly Color LavenderBlush = FromRgb(255, 240, 245);
        public static readonly Color LawnGreen = FromRgb(124, 252, 0);
        public static readonly Color LemonChiffon = FromRgb(255, 250, 205);
        public static readonly Color LightBlue = FromRgb(173, 216, 230);
        public static readonly Color LightCoral = FromRgb(240, 128, 128);
        public static readonly Color LightCyan = FromRgb(224, 255, 255);
        public static readonly Color LightGoldenrodYellow = FromRgb(250, 250, 210);
        public static readonly Color LightGray = FromRgb(211, 211, 211);
        public static readonly Color LightGreen = FromRgb(144, 238, 144);
        public static readonly Color LightPink = FromRgb(255, 182, 193);
        public static readonly Color LightSalmon = FromRgb(255, 160, 122);
        public static readonly Color LightSeaGreen = FromRgb(32, 178, 170);
        public static readonly Color LightSkyBlue = FromRgb(135, 206, 250);
        public static readonly Color LightSlateGray = FromRgb(119, 136, 153);
        public static readonly Color LightSteelBlue = FromRgb(176, 196, 222);
        public static readonly Color LightYellow = FromRgb(255, 255, 224);
        public static readonly Color Lime = FromRgb(0, 255, 0);
        public static readonly Color LimeGreen = FromRgb(50, 205, 50);
        public static readonly Color Linen = FromRgb(250, 240, 230);
        public static readonly Color Magenta = FromRgb(255, 0, 255);
        public static readonly Color Maroon = FromRgb(128, 0, 0);
        public static readonly Color MediumAquamarine = FromRgb(102, 205, 170);
        public static readonly Color MediumBlue = FromRgb(0, 0, 205);
        public static readonly Color MediumOrchid = FromRgb(186, 85, 211);
        public static readonly Color MediumPurple = FromRgb(147, 112, 219);
        public static readonly Color MediumSeaGreen = FromRgb(60, 179, 113);
        public static readonly Color MediumSlateBlue = FromRgb(123, 104, 238);
        public static readonly Color MediumSpringGreen = FromRgb(0, 250, 154);
        public static readonly Color MediumTurquoise = FromRgb(72, 209, 204);
        public static readonly Color MediumVioletRed = FromRgb(199, 21, 133);
        public static readonly Color MidnightBlue = FromRgb(25, 25, 112);
        public static readonly Color MintCream = FromRgb(245, 255, 250);
        public static readonly Color MistyRose = FromRgb(255, 228, 225);
        public static readonly Color Moccasin = FromRgb(255, 228, 181);
        public static readonly Color NavajoWhite = FromRgb(255, 222, 173);
        public static readonly Color Navy = FromRgb(0, 0, 128);
        public static readonly Color OldLace = FromRgb(253, 245, 230);
        public static readonly Color Olive = FromRgb(128, 128, 0);
        public static readonly Color OliveDrab = FromRgb(107, 142, 35);
        public static readonly Color Orange = FromRgb(255, 165, 0);
        public static readonly Color OrangeRed = FromRgb(255, 69, 0);
        public static readonly Color Orchid = FromRgb(218, 112, 214);
        public static readonly Color PaleGoldenrod = FromRgb(238, 232, 170);
        public static readonly Color PaleGreen = FromRgb(152, 251, 152);
        public static readonly Color PaleTurquoise = FromRgb(175, 238, 238);
        public static readonly Color PaleVioletRed = FromRgb(219, 112, 147);
        public static readonly Color PapayaWhip = FromRgb(255, 239, 213);
        public static readonly Color PeachPuff = FromRgb(255, 218, 185);
        public static readonly Color Peru = FromRgb(205, 133, 63);
        public static readonly Color Pink = FromRgb(255, 192, 203);
        public static readonly Color Plum = FromRgb(221, 160, 221);
        public static readonly Color PowderBlue = FromRgb(176, 224, 230);
        public static readonly Color Purple = FromRgb(128, 0, 128);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color RosyBrown = FromRgb(188, 143, 143);
        public static readonly Color RoyalBlue = FromRgb(65, 105, 225);
        public static readonly Color SaddleBrown = FromRgb(139, 69, 19);
        public static readonly Color Salmon = FromRgb(250, 128, 114);
        public static readonly Color SandyBrown = FromRgb(244, 164, 96);
        public static readonly Color SeaGreen = FromRgb(46, 139, 87);
        public static readonly Color SeaShell = FromRgb(255, 245, 238);
        public static readonly Color Sienna = FromRgb(160, 82, 45);
        public static readonly Color Silver = FromRgb(192, 192, 192);
        public static readonly Color SkyBlue = FromRgb(135, 206, 235);
        public static readonly Color SlateBlue = FromRgb(106, 90, 205);
        public static readonly Color SlateGray = FromRgb(112, 128, 144);
        public static readonly Color Snow = FromRgb(255, 250, 250);
        public static readonly Color SpringGreen = FromRgb(0, 255, 127);
        public static readonly Color SteelBlue = FromRgb(70, 130, 180);
        public static readonly Color Tan = FromRgb(210, 180, 140);
        public static readonly Color Teal = FromRgb(0, 128, 128);
        public static readonly Color Thistle = FromRgb(216, 191, 216);
        public static readonly Color Tomato = FromRgb(255, 99, 71);
        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color Turquoise = FromRgb(64, 224, 208);
        public static readonly Color Violet = FromRgb(238, 130, 238);
        public static readonly Color Wheat = FromRgb(245, 222, 179);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color WhiteSmoke = FromRgb(245, 245, 245);
        public static readonly Color Yellow = FromRgb(255, 255, 0);
        public static readonly Color YellowGreen = FromRgb(154, 205, 50);
    }

    public struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double HorizontalThickness => Left + Right;
        public double VerticalThickness => Top + Bottom;
        public bool IsDefault => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public static implicit operator Thickness(Size size) => new Thickness(size.Width, size.Height);
        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
        public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
        public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
        public void Deconstruct(out double left, out double top, out double right, out double bottom) { left = Left; top = Top; right = Right; bottom = Bottom; }
    }

    public struct CornerRadius : IEquatable<CornerRadius>
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight) { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }
        public double TopLeft { get; }
        public double TopRight { get; }
        public double BottomLeft { get; }
        public double BottomRight { get; }
        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
        public bool Equals(CornerRadius o) => TopLeft == o.TopLeft && TopRight == o.TopRight && BottomLeft == o.BottomLeft && BottomRight == o.BottomRight;
        public override bool Equals(object obj) => obj is CornerRadius c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(TopLeft, TopRight, BottomLeft, BottomRight);
        public static bool operator ==(CornerRadius a, CornerRadius b) => a.Equals(b);
        public static bool operator !=(CornerRadius a, CornerRadius b) => !a.Equals(b);
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
        public bool Equals(LayoutOptions o) => Alignment == o.Alignment && Expands == o.Expands;
        public override bool Equals(object obj) => obj is LayoutOptions l && Equals(l);
        public override int GetHashCode() => HashCode.Combine(Alignment, Expands);
        public static bool operator ==(LayoutOptions a, LayoutOptions b) => a.Equals(b);
        public static bool operator !=(LayoutOptions a, LayoutOptions b) => !a.Equals(b);
        public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength : IEquatable<GridLength>
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type)
        {
            if (value < 0 || double.IsNaN(value)) throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
            Value = value;
            GridUnitType = type;
        }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public bool Equals(GridLength o) => Value == o.Value && GridUnitType == o.GridUnitType;
        public override bool Equals(object obj) => obj is GridLength g && Equals(g);
        public override int GetHashCode() => HashCode.Combine(Value, GridUnitType);
        public static bool operator ==(GridLength a, GridLength b) => a.Equals(b);
        public static bool operator !=(GridLength a, GridLength b) => !a.Equals(b);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Value, GridUnitType);
    }

    public struct Point : IEquatable<Point>
    {
        public Point(double x, double y) { X = x; Y = y; }
        public Point(Size sz) { X = sz.Width; Y = sz.Height; }
        public double X { get; set; }
        public double Y { get; set; }
        public static Point Zero = new Point();
        public bool IsEmpty => X == 0 && Y == 0;
        public double Distance(Point other) => Math.Sqrt(Math.Pow(X - other.X, 2) + Math.Pow(Y - other.Y, 2));
        public Point Offset(double dx, double dy) => new Point(X + dx, Y + dy);
        public bool Equals(Point o) => X == o.X && Y == o.Y;
        public override bool Equals(object obj) => obj is Point p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(X, Y);
        public static bool operator ==(Point a, Point b) => a.Equals(b);
        public static bool operator !=(Point a, Point b) => !a.Equals(b);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{{X={0} Y={1}}}", X, Y);
    }

    public struct Size : IEquatable<Size>
    {
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public static readonly Size Zero;
        public bool IsZero => Width == 0 && Height == 0;
        public bool Equals(Size o) => Width == o.Width && Height == o.Height;
        public override bool Equals(object obj) => obj is Size s && Equals(s);
        public override int GetHashCode() => HashCode.Combine(Width, Height);
        public static bool operator ==(Size a, Size b) => a.Equals(b);
        public static bool operator !=(Size a, Size b) => !a.Equals(b);
    }

    public struct Rectangle : IEquatable<Rectangle>
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public Rectangle(Point loc, Size sz) : this(loc.X, loc.Y, sz.Width, sz.Height) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left => X;
        public double Top => Y;
        public double Right => X + Width;
        public double Bottom => Y + Height;
        public Point Location => new Point(X, Y);
        public Size Size => new Size(Width, Height);
        public static readonly Rectangle Zero;
        public bool Contains(Point pt) => pt.X >= X && pt.X < Right && pt.Y >= Y && pt.Y < Bottom;
        public bool Equals(Rectangle o) => X == o.X && Y == o.Y && Width == o.Width && Height == o.Height;
        public override bool Equals(object obj) => obj is Rectangle r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
        public static bool operator ==(Rectangle a, Rectangle b) => a.Equals(b);
        public static bool operator !=(Rectangle a, Rectangle b) => !a.Equals(b);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{{X={0} Y={1} Width={2} Height={3}}}", X, Y, Width, Height);
    }

    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }

    [Flags]
    public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }

    public struct Font : IEquatable<Font>
    {
        public string FontFamily { get; private set; }
        public double FontSize { get; private set; }
        public NamedSize NamedSize { get; private set; }
        public FontAttributes FontAttributes { get; private set; }
        public bool IsDefault => FontFamily == null && FontSize == 0 && NamedSize == NamedSize.Default && FontAttributes == FontAttributes.None;
        public static Font Default => default(Font);
        public static Font OfSize(string name, double size) => new Font { FontFamily = name, FontSize = size };
        public static Font OfSize(string name, NamedSize size) => new Font { FontFamily = name, NamedSize = size };
        public static Font SystemFontOfSize(double size) => new Font { FontSize = size };
        public static Font SystemFontOfSize(NamedSize size) => new Font { NamedSize = size };
        public static Font SystemFontOfSize(double size, FontAttributes attributes) => new Font { FontSize = size, FontAttributes = attributes };
        public static Font SystemFontOfSize(NamedSize size, FontAttributes attributes) => new Font { NamedSize = size, FontAttributes = attributes };
        public static Font BoldSystemFontOfSize(double size) => new Font { FontSize = size, FontAttributes = FontAttributes.Bold };
        public static Font BoldSystemFontOfSize(NamedSize size) => new Font { NamedSize = size, FontAttributes = FontAttributes.Bold };
        public Font WithSize(double size) => new Font { FontFamily = FontFamily, FontSize = size, FontAttributes = FontAttributes };
        public Font WithAttributes(FontAttributes attributes) => new Font { FontFamily = FontFamily, FontSize = FontSize, NamedSize = NamedSize, FontAttributes = attributes };
        public bool Equals(Font o) => FontFamily == o.FontFamily && FontSize == o.FontSize && NamedSize == o.NamedSize && FontAttributes == o.FontAttributes;
        public override bool Equals(object obj) => obj is Font f && Equals(f);
        public override int GetHashCode() => HashCode.Combine(FontFamily, FontSize, NamedSize, FontAttributes);
    }

    [Flags]
    public enum KeyboardFlags { None = 0, CapitalizeSentence = 1, Spellcheck = 2, Suggestions = 4, CapitalizeWord = 8, CapitalizeCharacter = 16, CapitalizeNone = 32, All = -1 }

    public class Keyboard
    {
        readonly string name;
        internal Keyboard(string name) { this.name = name; }
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Plain { get; } = new Keyboard("Plain");
        public static Keyboard Chat { get; } = new Keyboard("Chat");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Url { get; } = new Keyboard("Url");
        public static Keyboard Create(KeyboardFlags flags) => new CustomKeyboard(flags);
        public override string ToString() => name;
    }

    public sealed class CustomKeyboard : Keyboard
    {
        internal CustomKeyboard(KeyboardFlags flags) : base("Custom") { Flags = flags; }
        public KeyboardFlags Flags { get; }
    }

    public enum TextAlignment { Start, Center, End }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    [Flags] public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }
    public enum TextTransform { None, Default, Lowercase, Uppercase }
    public enum TextType { Text, Html }
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
    public enum ScrollBarVisibility { Default, Always, Never }
    public enum ScrollToPosition { MakeVisible, Start, Center, End }
    public enum ScrollToMode { Element, Position }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewCachingStrategy { RetainElement = 0, RecycleElement = 1, RecycleElementAndDataTemplate = 3 }
    public enum ListViewSelectionMode { None, Single }
    public enum SelectionMode { None, Single, Multiple }
    public enum ItemsLayoutOrientation { Vertical, Horizontal }
    public enum ItemSizingStrategy { MeasureAllItems, MeasureFirstItem }
    public enum ItemsUpdatingScrollMode { KeepItemsInView, KeepScrollOffset, KeepLastItemInView }
    public enum SnapPointsType { None, Mandatory, MandatorySingle }
    public enum SnapPointsAlignment { Start, Center, End }
    public enum EditorAutoSizeOption { Disabled = 0, TextChanges = 1 }
    public enum ReturnType { Default, Done, Go, Next, Search, Send }
    public enum ClearButtonVisibility { Never, WhileEditing }
    public enum ToolbarItemOrder { Default, Primary, Secondary }
    public enum FlowDirection { MatchParent = 0, LeftToRight = 1, RightToLeft = 2 }
    [Flags] public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = -1 }
    public enum FlexDirection { Column, ColumnReverse, Row, RowReverse }
    public enum FlexAlignItems { Stretch, Center, Start, End }
    public enum FlexAlignContent { Stretch, Center, Start, End, SpaceBetween, SpaceAround, SpaceEvenly }
    public enum FlexAlignSelf { Auto, Stretch, Center, Start, End }
    public enum FlexJustify { Start = 1, Center, End, SpaceBetween, SpaceAround, SpaceEvenly }
    public enum FlexPosition { Relative, Absolute }
    public enum FlexWrap { NoWrap, Wrap, Reverse }
    public enum GestureStatus { Started = 0, Running = 1, Completed = 2, Canceled = 3 }
    [Flags] public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }
    public enum WebNavigationEvent { Back = 1, Forward = 2, NewPage = 3, Refresh = 4 }
    public enum WebNavigationResult { Success = 1, Cancel = 2, Timeout = 3, Failure = 4 }
    public enum TargetPlatform { Other, iOS, Android, WinPhone, Windows }
    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }
    public enum DependencyFetchTarget { GlobalInstance, NewInstance }
    public enum OSAppTheme { Unspecified, Light, Dark }
}
