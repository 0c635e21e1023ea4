using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace pure.ui
{
    /// <summary>
    /// Mesh of a PPolyImage_Dll's rect shape: the graphic's rect (fitted to the sprite's aspect
    /// when keepAspect), sheared by skew (x moves with height, y with width, in pixels at the far
    /// edge), UVs spread over the sprite; with a thickness only the frame of that width is drawn.
    /// </summary>
    public static class ImageFiller_Rect
    {
        /// <summary>The rect drawn for the graphic.</summary>
        internal static Rect GetRect(Graphic g, Sprite sprite, bool keepAspect)
        {
            var r = g.GetPixelAdjustedRect();
            if (!keepAspect || sprite == null)
                return r;
            var size = sprite.rect.size;
            if (size.x <= 0 || size.y <= 0 || r.width <= 0 || r.height <= 0)
                return r;
            var aspect = size.x / size.y;
            if (r.width / r.height > aspect)
            {
                var w = r.height * aspect;
                return new Rect(r.center.x - w * 0.5f, r.y, w, r.height);
            }
            var h = r.width / aspect;
            return new Rect(r.x, r.center.y - h * 0.5f, r.width, h);
        }

        /// <summary>Adds one vertex at the rect-space point p (UV and skew taken from its place in rect).</summary>
        internal static int AddVert(VertexHelper vh, Rect rect, Vector4 uv, Vector2 skew, Color32 color, Vector2 p)
        {
            var tx = rect.width != 0 ? (p.x - rect.x) / rect.width : 0;
            var ty = rect.height != 0 ? (p.y - rect.y) / rect.height : 0;
            var pos = new Vector3(p.x + skew.x * ty, p.y + skew.y * tx);
            vh.AddVert(pos, color, new Vector2(Mathf.Lerp(uv.x, uv.z, tx), Mathf.Lerp(uv.y, uv.w, ty)));
            return vh.currentVertCount - 1;
        }

        public static void Fill(Graphic g, Sprite sprite, VertexHelper vh, bool keepAspect, Vector2 skew)
        {
            var rect = GetRect(g, sprite, keepAspect);
            var uv = DataUtility.GetOuterUV(sprite);
            Color32 c = g.color;
            vh.Clear();
            var a = AddVert(vh, rect, uv, skew, c, new Vector2(rect.xMin, rect.yMin));
            var b = AddVert(vh, rect, uv, skew, c, new Vector2(rect.xMin, rect.yMax));
            var d = AddVert(vh, rect, uv, skew, c, new Vector2(rect.xMax, rect.yMax));
            var e = AddVert(vh, rect, uv, skew, c, new Vector2(rect.xMax, rect.yMin));
            vh.AddTriangle(a, b, d);
            vh.AddTriangle(d, e, a);
        }

        public static void Fill(Graphic g, Sprite sprite, VertexHelper vh, bool keepAspect, Vector2 skew, float thickness)
        {
            var rect = GetRect(g, sprite, keepAspect);
            var uv = DataUtility.GetOuterUV(sprite);
            Color32 c = g.color;
            var t = Mathf.Min(thickness, rect.width * 0.5f, rect.height * 0.5f);
            vh.Clear();
            var outer = new[] { new Vector2(rect.xMin, rect.yMin), new Vector2(rect.xMin, rect.yMax), new Vector2(rect.xMax, rect.yMax), new Vector2(rect.xMax, rect.yMin) };
            var inner = new[] { new Vector2(rect.xMin + t, rect.yMin + t), new Vector2(rect.xMin + t, rect.yMax - t), new Vector2(rect.xMax - t, rect.yMax - t), new Vector2(rect.xMax - t, rect.yMin + t) };
            for (int i = 0; i < 4; i++)
            {
                AddVert(vh, rect, uv, skew, c, outer[i]);
                AddVert(vh, rect, uv, skew, c, inner[i]);
            }
            for (int i = 0; i < 4; i++)
            {
                int o0 = i * 2, i0 = o0 + 1, o1 = (i * 2 + 2) % 8, i1 = o1 + 1;
                vh.AddTriangle(o0, o1, i1);
                vh.AddTriangle(i1, i0, o0);
            }
        }

        public static bool HitTest(Vector2 local, PPolyImage_Dll g, Sprite sprite)
        {
            return GetRect(g, sprite, g.keepAspect).Contains(local);
        }
    }
}
