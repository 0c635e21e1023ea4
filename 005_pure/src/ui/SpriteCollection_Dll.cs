/*
 * An asset holding a frame rate and a list of keyed sprites for frame-based display, with lookup
 * by key or by index.
 */
using UnityEngine;

namespace pure.ui
{
    public abstract class SpriteCollection_Dll : ScriptableObject
    {
        public int frameRate;
        public SpriteInfo[] sprites = new SpriteInfo[0];

        public bool TryGetInfo(string key, out SpriteInfo info)
        {
            // A linear scan where the first entry whose key matches exactly wins; later duplicates
            // can never be reached by key.
            for (var i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].key == key)
                {
                    info = sprites[i];
                    return true;
                }
            }

            info = null;
            return false;
        }

        public SpriteInfo GetInfoByIndex(int index)
        {
            // Out-of-range indices, including negative ones, return null instead of throwing.
            if (index >= 0 && index < sprites.Length)
            {
                return sprites[index];
            }

            return null;
        }

        public Texture2D mainTexture
        {
            // Requires the first entry's sprite to be assigned whenever the array is non-empty.
            get { return sprites.Length == 0 ? null : sprites[0].sprite.texture; }
        }

        public Texture2D alphaTexture
        {
            get
            {
                return sprites.Length == 0 ? null : sprites[0].sprite.associatedAlphaSplitTexture;
            }
        }
    }
}
