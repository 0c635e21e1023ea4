using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace pure.ui
{
    /// <summary>
    /// Mesh of a PPolyImage_Dll's round shape: a polygon of numEdge edges inscribed in the
    /// graphic's rect (an ellipse for a non-square rect), of which fillAmount of the turn is drawn
    /// from startAngle (radians, 0 = right) clockwise or not; filled as a fan from the centre, or
    /// with a thickness as a ring of that width.
    /// </summary>
    public static class ImageFiller_Round
    {
        public static void Fill(Graphic g, Sprite sprite, VertexHelper vh, float startAngle, int numEdge, float fillAmount, Vector2 skew, bool clockWise)
        {
            fill(g, sprite, vh, startAngle, numEdge, -1, fillAmount, skew, clockWise);
        }

        public static void Fill(Graphic g, Sprite sprite, VertexHelper vh, float startAngle, int numEdge, float thickness, float fillAmount, Vector2 skew, bool clockWise)
        {
            fill(g, sprite, vh, startAngle, numEdge, thickness, fillAmount, skew, clockWise);
        }

        static void fill(Graphic g, Sprite sprite, VertexHelper vh, float startAngle, int numEdge, float thickness, float fillAmount, Vector2 skew, bool clockWise)
        {
            var rect = g.GetPixelAdjustedRect();
            var uv = DataUtility.GetOuterUV(sprite);
            Color32 c = g.color;
            vh.Clear();
            var steps = Mathf.CeilToInt(numEdge * Mathf.Clamp01(fillAmount));
            if (steps == 0)
                return;
            var center = rect.center;
            var rx = rect.width * 0.5f;
            var ry = rect.height * 0.5f;
            var sweep = Mathf.PI * 2 * Mathf.Clamp01(fillAmount) * (clockWise ? -1 : 1);
            var ring = thickness > 0;
            var centerIndex = ring ? -1 : ImageFiller_Rect.AddVert(vh, rect, uv, skew, c, center);
            for (int i = 0; i <= steps; i++)
            {
                var a = startAngle + sweep * i / steps;
                var dir = new Vector2(Mathf.Cos(a), Mathf.Sin(a));
                ImageFiller_Rect.AddVert(vh, rect, uv, skew, c, center + new Vector2(dir.x * rx, dir.y * ry));
                if (ring)
                    ImageFiller_Rect.AddVert(vh, rect, uv, skew, c, center + new Vector2(dir.x * Mathf.Max(rx - thickness, 0), dir.y * Mathf.Max(ry - thickness, 0)));
                if (i == 0)
                    continue;
                if (ring)
                {
                    int o0 = (i - 1) * 2, i0 = o0 + 1, o1 = i * 2, i1 = o1 + 1;
                    vh.AddTriangle(o0, o1, i1);
                    vh.AddTriangle(i1, i0, o0);
                }
                else
                {
                    vh.AddTriangle(centerIndex, i, i + 1);
                }
            }
        }

        /// <summary>Inside the ellipse, and outside the inner one for a ring.</summary>
        public static bool HitTest(Vector2 local, Graphic g, Sprite sprite, float thickness, bool fillCenter)
        {
            var rect = g.GetPixelAdjustedRect();
            var d = local - rect.center;
            if (!inside(d, rect.width * 0.5f, rect.height * 0.5f))
                return false;
            return fillCenter || !inside(d, rect.width * 0.5f - thickness, rect.height * 0.5f - thickness);
        }

        static bool inside(Vector2 d, float rx, float ry)
        {
            if (rx <= 0 || ry <= 0)
                return false;
            var x = d.x / rx;
            var y = d.y / ry;
            return x * x + y * y <= 1;
        }
    }
}
