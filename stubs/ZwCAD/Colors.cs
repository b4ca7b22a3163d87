// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.Colors (ACI / true colours, transparency).
using System;

namespace ZwSoft.ZwCAD.Colors
{
    /// <summary>
    /// Only four colour methods are defined here; ZWCAD's enum has more, such as ByPen and None.
    /// </summary>
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195 }

    public enum TransparencyMethod { ByLayer = 0, ByAlpha = 2 }

    [Serializable]
    public sealed partial class Color : IEquatable<Color>
    {
        byte r, g, b;
        short aci = 7;
        public Color() { ColorMethod = ColorMethod.ByAci; }
        public ColorMethod ColorMethod { get; private set; }

        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex)
        {
            var c = new Color { ColorMethod = colorMethod, aci = colorIndex };
            if (colorMethod == ColorMethod.ByLayer) c.aci = 256;
            else if (colorMethod == ColorMethod.ByBlock) c.aci = 0;
            else if (colorIndex == 256) c.ColorMethod = ColorMethod.ByLayer;
            else if (colorIndex == 0) c.ColorMethod = ColorMethod.ByBlock;
            return c;
        }
        public static Color FromRgb(byte red, byte green, byte blue) { var c = new Color(); c.SetRgb(red, green, blue); return c; }
        public static Color FromColor(System.Drawing.Color value) => FromRgb(value.R, value.G, value.B);
        public void SetRgb(byte red, byte green, byte blue) { ColorMethod = ColorMethod.ByColor; r = red; g = green; b = blue; }

        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;
        public bool IsByColor => ColorMethod == ColorMethod.ByColor;
        public short ColorIndex => ColorMethod == ColorMethod.ByColor ? NearestAci(r, g, b) : aci;
        public byte Red => ColorValue.R;
        public byte Green => ColorValue.G;
        public byte Blue => ColorValue.B;
        public System.Drawing.Color ColorValue
        {
            get
            {
                if (ColorMethod == ColorMethod.ByColor) return System.Drawing.Color.FromArgb(r, g, b);
                var (ar, ag, ab) = AciRgb(aci);
                return System.Drawing.Color.FromArgb(ar, ag, ab);
            }
        }
        public string ColorNameForDisplay => IsByLayer ? "BYLAYER" : IsByBlock ? "BYBLOCK" : IsByColor ? $"{r},{g},{b}" : aci.ToString();
        public override string ToString() => ColorNameForDisplay;
        public bool Equals(Color o) => !(o is null) && o.ColorMethod == ColorMethod && (IsByColor ? o.r == r && o.g == g && o.b == b : o.aci == aci);
        public override bool Equals(object obj) => Equals(obj as Color);
        public override int GetHashCode() => IsByColor ? (r << 16 | g << 8 | b) : aci;
        public static bool operator ==(Color a, Color b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(Color a, Color b) => !(a == b);

        internal static (int, int, int) AciRgb(int i)
        {
            switch (i)
            {
                case 1: return (255, 0, 0);
                case 2: return (255, 255, 0);
                case 3: return (0, 255, 0);
                case 4: return (0, 255, 255);
                case 5: return (0, 0, 255);
                case 6: return (255, 0, 255);
                case 8: return (128, 128, 128);
                case 9: return (192, 192, 192);
            }
            if (i >= 250 && i <= 255) { int v = new[] { 51, 80, 105, 130, 190, 255 }[i - 250]; return (v, v, v); }
            if (i < 10 || i > 249) return (255, 255, 255);
            // ACI colours 10 to 249 are computed from a hue formula rather than taken from the
            // CAD's fixed palette, so their RGB values, and the nearest ACI that ColorIndex finds,
            // can differ from ZWCAD's.
            double h = (i / 10 - 1) * 15.0, val = new[] { 255, 165, 127, 76, 38 }[(i % 10) / 2] / 255.0;
            bool pastel = i % 2 == 1;
            double f(double n) { double k = (n + h / 60) % 6; double c = 1 - Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1)); return pastel ? c + (1 - c) * 0.5 : c; }
            return ((int)Math.Round(f(5) * val * 255), (int)Math.Round(f(3) * val * 255), (int)Math.Round(f(1) * val * 255));
        }
        static short NearestAci(int r, int g, int b)
        {
            short best = 7; double bd = double.MaxValue;
            for (short i = 1; i < 256; i++)
            {
                var (ar, ag, ab) = AciRgb(i);
                double d = (ar - r) * (ar - r) + (ag - g) * (ag - g) + (ab - b) * (ab - b);
                if (d < bd) { bd = d; best = i; }
            }
            return best;
        }
    }

    [Serializable]
    public partial struct Transparency
    {
        public Transparency(byte alpha) { Alpha = alpha; TransparencyMethod = TransparencyMethod.ByAlpha; }
        public byte Alpha { get; }
        public TransparencyMethod TransparencyMethod { get; }
        public bool IsByAlpha => TransparencyMethod == TransparencyMethod.ByAlpha;
        public override string ToString() => IsByAlpha ? Alpha.ToString() : TransparencyMethod.ToString();
    }
}
