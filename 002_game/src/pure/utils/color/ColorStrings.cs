using System.Globalization;
using UnityEngine;

namespace pure.utils.color
{
    /// <summary>
    /// Colours as the "RRGGBBAA" hex strings of rich-text tags and Lua, and back.
    /// </summary>
    public static class ColorStrings
    {
        public static string ColorToString(this Color c)
        {
            Color32 c32 = c;
            return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2") + c32.a.ToString("X2");
        }

        /// <summary>The colour packed as 0xRRGGBBAA, the inverse of ColorUtils.IntToColor.</summary>
        public static int ColorToInt(this Color c)
        {
            Color32 c32 = c;
            return (c32.r << 24) | (c32.g << 16) | (c32.b << 8) | c32.a;
        }

        /// <summary>
        /// Reads "RRGGBB" or "RRGGBBAA" (a leading '#' allowed; alpha FF when absent), else the
        /// name of a configured colour platter; anything else gives white.
        /// </summary>
        public static Color StringToColor(this string s)
        {
            if (string.IsNullOrEmpty(s)) return Color.white;
            var hex = s[0] == '#' ? s.Substring(1) : s;
            uint v;
            if ((hex.Length == 6 || hex.Length == 8) &&
                uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
            {
                if (hex.Length == 6) v = (v << 8) | 0xFF;
                return new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            }
            Color c;
            return ColorUtils.TryGetColor(s, out c) ? c : Color.white;
        }
    }
}
