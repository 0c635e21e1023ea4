// Unity stand-in: UnityEngine.Sprites.DataUtility, the UV and padding figures of a sprite, computed
// from its texture, rect and border.
namespace UnityEngine.Sprites
{
    public sealed class DataUtility
    {
        // (xMin, yMin, xMax, yMax) of the sprite's rect in the texture's UV space
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            if (sprite == null) return Vector4.zero;
            Texture2D t = sprite.texture;
            float w = t != null && t.width > 0 ? t.width : 1f, h = t != null && t.height > 0 ? t.height : 1f;
            Rect r = sprite.textureRect;
            return new Vector4(r.xMin / w, r.yMin / h, r.xMax / w, r.yMax / h);
        }

        // the outer UV moved in by the border
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            if (sprite == null) return Vector4.zero;
            Texture2D t = sprite.texture;
            float w = t != null && t.width > 0 ? t.width : 1f, h = t != null && t.height > 0 ? t.height : 1f;
            Rect r = sprite.textureRect;
            Vector4 b = sprite.border;
            return new Vector4((r.xMin + b.x) / w, (r.yMin + b.y) / h, (r.xMax - b.z) / w, (r.yMax - b.w) / h);
        }

        // space between the sprite's rect and its packed texture rect (none: sprites are not trimmed here)
        public static Vector4 GetPadding(Sprite sprite)
        {
            if (sprite == null) return Vector4.zero;
            Rect r = sprite.rect, t = sprite.textureRect;
            return new Vector4(t.xMin - r.xMin, t.yMin - r.yMin, r.xMax - t.xMax, r.yMax - t.yMax);
        }

        public static Vector2 GetMinSize(Sprite sprite)
        {
            if (sprite == null) return Vector2.zero;
            Vector4 b = sprite.border;
            return new Vector2(b.x + b.z, b.y + b.w);
        }
    }
}
