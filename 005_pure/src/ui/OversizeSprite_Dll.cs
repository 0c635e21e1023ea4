/*
 * An asset describing an oversized image split into several sprites, each with its own rect and an
 * extend flag, plus the total texture size. The first entry is the main sprite; the texture
 * accessors return null when the array is empty or that sprite is missing.
 */
using System;
using pure.assetdb;
using pure.refactor.attributes;
using UnityEngine;

namespace pure.ui
{
    /// <summary>
    /// 超长序列帧引用
    /// </summary>
    public abstract class OversizeSprite_Dll : ScriptableObject
    {
        [Serializable]
        public class Info
        {
            public Sprite sprite;
            public Rect rect;
            public bool extend;
        }

        public Vector2 textureSize;
        public Info[] sprites = new Info[0];

        public Sprite mainSprite
        {
            get { return sprites.Length == 0 ? null : sprites[0].sprite; }
        }

        public Texture2D mainTexture
        {
            get { return mainSprite ? mainSprite.texture : null; }
        }

        public Texture2D alphaTexture
        {
            get { return mainSprite ? mainSprite.associatedAlphaSplitTexture : null; }
        }

        [AssetPtr(typeof(Texture2D))]
        public AssetPtr asset = new AssetPtr();
    }
}
