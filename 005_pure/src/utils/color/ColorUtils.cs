using System.Collections.Generic;
using pure.database.config;
using UnityEngine;

namespace pure.utils.color
{
    /// <summary>
    /// Named colours of the configured platters (key to colour and to its "RRGGBBAA" hex for
    /// rich-text tags), tint mixing, and colours packed in an int as 0xRRGGBBAA.
    /// </summary>
    public static class ColorUtils
    {
        private static readonly Dictionary<string, ColorPlatter> platters = new Dictionary<string, ColorPlatter>();

        /// <summary>Replaces the named colours with those of the platters.</summary>
        public static void InitPlatters(ColorPlatter[] list)
        {
            platters.Clear();
            if (list == null)
                return;
            foreach (var p in list)
            {
                if (p == null || string.IsNullOrEmpty(p.key))
                    continue;
                p.hexColor = ToHex(p.color);
                platters[p.key] = p;
            }
        }

        public static bool TryGetColor(string key, out Color color)
        {
            ColorPlatter p;
            if (key != null && platters.TryGetValue(key, out p))
            {
                color = p.color;
                return true;
            }
            color = Color.white;
            return false;
        }

        public static bool TryGetColor(string key, out string hex)
        {
            ColorPlatter p;
            if (key != null && platters.TryGetValue(key, out p))
            {
                hex = p.hexColor;
                return true;
            }
            hex = null;
            return false;
        }

        /// <summary>The tint of b over a (component-wise product).</summary>
        public static Color Mix(Color a, Color b)
        {
            return a * b;
        }

        public static Color IntToColor(int value)
        {
            var v = (uint) value;
            return new Color32((byte) (v >> 24), (byte) (v >> 16), (byte) (v >> 8), (byte) v);
        }

        static string ToHex(Color c)
        {
            Color32 c32 = c;
            return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2") + c32.a.ToString("X2");
        }
    }
}
