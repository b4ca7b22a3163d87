using System;
using Library;
using ZwSoft.ZwCAD.Colors;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Config helpers for colors
    /// </summary>
    internal static class ConfigExtender
    {
        /// <summary>
        /// Reads "R,G,B" value as color, by block if not parsable
        /// </summary>
        public static Color AsColor(this Config config, string parameter)
        {
            string value = config.AsString(parameter);
            // Empty pieces are dropped, so "10,,20" gives two parts; anything other than exactly
            // three parts falls back to ByBlock.
            string[] parts = value.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3)
                return Color.FromColorIndex(ColorMethod.ByBlock, 0);

            byte red, green, blue;
            // byte.TryParse rejects negatives and values above 255, so "300,0,0" also yields
            // ByBlock.
            if (byte.TryParse(parts[0], out red) && byte.TryParse(parts[1], out green) && byte.TryParse(parts[2], out blue))
                return Color.FromRgb(red, green, blue);
            else
                return Color.FromColorIndex(ColorMethod.ByBlock, 0);
        }
    }
}
