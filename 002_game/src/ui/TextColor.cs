/*
 * Keeps a table of named colours and converts between hex strings and colours in RRGGBBAA byte
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace game.ui
{
    /// <summary>
    /// #RRGGBBAA 
    /// </summary>
    public static class TextColor
    {
        private static readonly Dictionary<string, Color> colorPool;

        static TextColor()
        {
            // Seeded with ten built-in names that SetColor can override or extend.
            colorPool = new Dictionary<string, Color>();
            colorPool.Add("white", Color.white);
            colorPool.Add("red", Color.red);
            colorPool.Add("blue", Color.blue);
            colorPool.Add("clear", Color.clear);
            colorPool.Add("cyan", Color.cyan);
            colorPool.Add("green", Color.green);
            colorPool.Add("magenta", Color.magenta);
            colorPool.Add("yellow", Color.yellow);
            colorPool.Add("gray", Color.gray);
            colorPool.Add("black", Color.black);
        }

        public static void SetColor(string name, Color color)
        {
            if (colorPool.ContainsKey(name))
            {
                colorPool[name] = color;
            }
            else
            {
                colorPool.Add(name, color);
            }
        }

        public static bool TryGetColor(string name, out Color color)
        {
            if (colorPool.TryGetValue(name, out color))
            {
                return true;
            }

            // A missed lookup returns false with the colour set to black.
            color = Color.black;
            return false;
        }


        public static bool TryHexToColor(string hex, out UnityEngine.Color color)
        {
            if (string.IsNullOrEmpty(hex))
            {
                color = UnityEngine.Color.black;
                return false;
            }

            // A leading "#" or "0x" is stripped before parsing.
            if (hex.StartsWith("#"))
            {
                hex = hex.Substring(1, hex.Length - 1);
            }
            else if (hex.StartsWith("0x"))
            {
                hex = hex.Substring(2, hex.Length - 2);
            }

            uint c;
            if (uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out c))
            {
                color = new UnityEngine.Color()
                {
                    r = (c >> (3 * 8) & 0xff) / 255.0f,
                    g = (c >> (2 * 8) & 0xff) / 255.0f,
                    b = (c >> (1 * 8) & 0xff) / 255.0f,
                    a = (c >> (0 * 8) & 0xff) / 255.0f,
                };
                return true;
            }

            color = UnityEngine.Color.black;
            return false;
        }


        public static string Color2Hex(UnityEngine.Color color)
        {
            // Each channel is scaled by 255 and truncated, then packed as RRGGBBAA; Color.red
            // becomes "#ff0000ff" as eight lowercase digits.
            var hex = (
                ((uint) (color.r * 255) << (3 * 8)) |
                ((uint) (color.g * 255) << (2 * 8)) |
                ((uint) (color.b * 255) << (1 * 8)) |
                ((uint) (color.a * 255) << (0 * 8))
            );

            return "#" + string.Format("{0:x8}", hex);
        }
    }
}
