/*
 * Serializable color entry with a key, a name and a color. Init looks the key up through
 * ColorUtils and pushes the found color into a value field, leaving the field untouched when the
 * key is unknown.
 */
using System;
using pure.ui;
using pure.utils.color;
using UnityEngine;

namespace pure.database.config
{
    [Serializable]
    public class ColorPlatter
    {
        public string key;
        public string name;
        public Color color = Color.white;
        internal string hexColor;

        public void Init(IValueField<Color> comp)
        {
            if (ColorUtils.TryGetColor(key, out Color color))
                comp.SetValue(color);
        }
    }
}
