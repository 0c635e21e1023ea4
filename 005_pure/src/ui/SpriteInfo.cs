/*
 * One keyed sprite entry whose UVs are computed on demand and cached until the sprite's texture
 * changes.
 */
using System;
using UnityEngine;

namespace pure.ui
{
    [Serializable]
    public class SpriteInfo
    {
        public Sprite sprite;
        public string key = string.Empty;
        public Rect rect;
        
        [NonSerialized]
        private Vector2[] _uvData;

        private Texture2D _runtimeTexture;

        public static void CalcSpriteUV(Sprite spr, Vector2[] uv)
        {
            var tex = spr.texture;

            // Passes the sprite's pixel rect along with the full texture size so the rect can be
            // normalized.
            calc_sprite_uv(tex.width, tex.height, spr.textureRect, uv);
        }
        
        private static void calc_sprite_uv(float tw, float th, Rect rect, Vector2[] uv)
        { 
            // The rect is a copy, so the caller's value is untouched. For example, a 256x128
            // texture with rect (64,32,64,32) gives uv[0] (0.25,0.5), uv[1] (0.5,0.5), uv[2]
            // (0.5,0.25) and uv[3] (0.25,0.25): top-left, top-right, bottom-right, bottom-left.
            rect.x /= tw;
            rect.y /= th;
            rect.width /= tw;
            rect.height /= th;

            uv[0] = new Vector2(rect.x, rect.yMax);
            uv[1] = new Vector2(rect.xMax, rect.yMax);
            uv[2] = new Vector2(rect.xMax, rect.y);
            uv[3] = new Vector2(rect.x, rect.y);
        }

        private static Vector2[] calc_sprite_uv(Sprite spr)
        {
            var rst = new Vector2[4];
            CalcSpriteUV(spr, rst);
            return rst;
        }

        public Vector2[] uv
        {
            get
            {
                UpdateUV();
                return _uvData;
            }
        }

        private void UpdateUV()
        {
            // The cache is keyed only on the texture reference, so a different sprite on the same
            // texture keeps the old UVs.
            if (_runtimeTexture != sprite.texture)
            {
                _runtimeTexture = sprite.texture;
                _uvData = null;
            }

            if (_uvData == null)
            {
                _uvData = calc_sprite_uv(sprite);  
            }
            
        }
    }
}
