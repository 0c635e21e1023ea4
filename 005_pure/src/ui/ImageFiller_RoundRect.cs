using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace pure.ui
{
    /// <summary>
    /// Mesh of a PPolyImage_Dll's round-rect shape: the rect (fitted to the sprite's aspect when
    /// keepAspect) with each corner rounded by a quarter ellipse of radii ellipse.x, ellipse.y
    /// (capped at half the rect), filled as a fan from the centre.
    /// </summary>
    public static class ImageFiller_RoundRect
    {
        const int CORNER_STEPS = 8;

        public static void Fill(Graphic g, Sprite sprite, VertexHelper vh, Vector2 ellipse, Vector2 skew, bool keepAspect)
        {
            var rect = ImageFiller_Rect.GetRect(g, sprite, keepAspect);
            var uv = DataUtility.GetOuterUV(sprite);
            Color32 c = g.color;
            vh.Clear();
            var outline = Outline(rect, ellipse);
            var center = ImageFiller_Rect.AddVert(vh, rect, uv, skew, c, rect.center);
            for (int i = 0; i < outline.Count; i++)
                ImageFiller_Rect.AddVert(vh, rect, uv, skew, c, outline[i]);
            for (int i = 0; i < outline.Count; i++)
                vh.AddTriangle(center, 1 + i, 1 + (i + 1) % outline.Count);
        }

        /// <summary>The corner points, counter-clockwise from the bottom-right corner's arc.</summary>
        internal static List<Vector2> Outline(Rect rect, Vector2 ellipse)
        {
            var rx = Mathf.Clamp(ellipse.x, 0, rect.width * 0.5f);
            var ry = Mathf.Clamp(ellipse.y, 0, rect.height * 0.5f);
            var centers = new[]
            {
                new Vector2(rect.xMax - rx, rect.yMin + ry), new Vector2(rect.xMax - rx, rect.yMax - ry),
                new Vector2(rect.xMin + rx, rect.yMax - ry), new Vector2(rect.xMin + rx, rect.yMin + ry)
            };
            var points = new List<Vector2>(4 * (CORNER_STEPS + 1));
            for (int k = 0; k < 4; k++)
            {
                var a0 = -Mathf.PI * 0.5f + k * Mathf.PI * 0.5f;
                for (int i = 0; i <= CORNER_STEPS; i++)
                {
                    var a = a0 + Mathf.PI * 0.5f * i / CORNER_STEPS;
                    points.Add(centers[k] + new Vector2(Mathf.Cos(a) * rx, Mathf.Sin(a) * ry));
                }
            }
            return points;
        }

        public static bool HitTest(Vector2 local, PPolyImage_Dll g, Sprite sprite)
        {
            var rect = ImageFiller_Rect.GetRect(g, sprite, g.keepAspect);
            if (!rect.Contains(local))
                return false;
            var rx = Mathf.Clamp(g.ellipse.x, 0, rect.width * 0.5f);
            var ry = Mathf.Clamp(g.ellipse.y, 0, rect.height * 0.5f);
            if (rx <= 0 || ry <= 0)
                return true;
            // Only a point in a corner square can miss: it must lie in that corner's ellipse.
            var cx = Mathf.Clamp(local.x, rect.xMin + rx, rect.xMax - rx);
            var cy = Mathf.Clamp(local.y, rect.yMin + ry, rect.yMax - ry);
            var x = (local.x - cx) / rx;
            var y = (local.y - cy) / ry;
            return x * x + y * y <= 1;
        }
    }
}
