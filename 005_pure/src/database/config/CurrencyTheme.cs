/*
 * Static registry of currency themes keyed by type. Init clears the pool and refills it from an
 * array, and TryGet looks an entry up. Dictionary.Add throws on a repeated type, so every entry
 * must have a distinct type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pure.database.config
{
    [Serializable]
    public class CurrencyTheme
    {
        private static Dictionary<int, CurrencyTheme> pool = new();
        public int type;
        public string name;
        public string key;
        public Sprite sprite;
        public Color color;

        public static void Init(CurrencyTheme[] currency)
        {
            pool.Clear();
            foreach (var theme in currency)
                pool.Add(theme.type, theme);
        }

        public static bool TryGet(int type, out CurrencyTheme theme)
        {
            return pool.TryGetValue(type, out theme);
        }
    }
}
