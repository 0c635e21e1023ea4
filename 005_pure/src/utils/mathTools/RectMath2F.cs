using System.Collections.Generic;
using UnityEngine;

namespace pure.utils.mathTools
{
    /// <summary>
    /// Rect helpers in the xy plane: bounding rect of points, growing, union, where a ray from
    /// inside leaves a rect, and clipping a polygon to a rect.
    /// </summary>
    public static class RectMath2F
    {
        public static Rect CaculateBoundary(this IList<Vector3> points)
        {
            if (points.Count == 0) return Rect.zero;
            float x0 = points[0].x, y0 = points[0].y, x1 = x0, y1 = y0;
            for (int i = 1; i < points.Count; i++)
            {
                var p = points[i];
                x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y);
                x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y);
            }
            return Rect.MinMaxRect(x0, y0, x1, y1);
        }

        public static Rect CaculateBoundary(this IList<Vector2> points)
        {
            if (points.Count == 0) return Rect.zero;
            float x0 = points[0].x, y0 = points[0].y, x1 = x0, y1 = y0;
            for (int i = 1; i < points.Count; i++)
            {
                var p = points[i];
                x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y);
                x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y);
            }
            return Rect.MinMaxRect(x0, y0, x1, y1);
        }

        /// <summary>The bounding rect of the vertices' positions.</summary>
        public static Rect CaculateBoundary(this IList<UIVertex> verts)
        {
            if (verts.Count == 0) return Rect.zero;
            var p0 = verts[0].position;
            float x0 = p0.x, y0 = p0.y, x1 = x0, y1 = y0;
            for (int i = 1; i < verts.Count; i++)
            {
                var p = verts[i].position;
                x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y);
                x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y);
            }
            return Rect.MinMaxRect(x0, y0, x1, y1);
        }

        /// <summary>Grows the rect by width and height in all, half on each side.</summary>
        public static Rect Extend(this Rect rect, float width, float height)
        {
            return new Rect(rect.x - width * 0.5f, rect.y - height * 0.5f, rect.width + width, rect.height + height);
        }

        public static Rect Union(Rect a, Rect b)
        {
            return Rect.MinMaxRect(Mathf.Min(a.xMin, b.xMin), Mathf.Min(a.yMin, b.yMin),
                Mathf.Max(a.xMax, b.xMax), Mathf.Max(a.yMax, b.yMax));
        }

        /// <summary>
        /// For a point outside the rect, the place where the segment from center (inside) to the
        /// point crosses the rect's border, and true; false when the point lies inside.
        /// </summary>
        public static bool Interset(Rect rect, Vector2 center, Vector2 point, out Vector2 inter)
        {
            if (rect.Contains(point))
            {
                inter = point;
                return false;
            }
            var d = point - center;
            var t = 1f;
            if (d.x > 0) t = Mathf.Min(t, (rect.xMax - center.x) / d.x);
            else if (d.x < 0) t = Mathf.Min(t, (rect.xMin - center.x) / d.x);
            if (d.y > 0) t = Mathf.Min(t, (rect.yMax - center.y) / d.y);
            else if (d.y < 0) t = Mathf.Min(t, (rect.yMin - center.y) / d.y);
            inter = center + d * Mathf.Max(t, 0);
            return true;
        }

        /// <summary>The part of the polygon inside the rect (clipped edge by edge), in order.</summary>
        public static Vector2[] PolygenIntersect(IList<Vector2> polygon, Rect rect)
        {
            var poly = new List<Vector2>(polygon);
            poly = clip(poly, p => p.x >= rect.xMin, (a, b) => cross_x(a, b, rect.xMin));
            poly = clip(poly, p => p.x <= rect.xMax, (a, b) => cross_x(a, b, rect.xMax));
            poly = clip(poly, p => p.y >= rect.yMin, (a, b) => cross_y(a, b, rect.yMin));
            poly = clip(poly, p => p.y <= rect.yMax, (a, b) => cross_y(a, b, rect.yMax));
            return poly.ToArray();
        }

        private static List<Vector2> clip(List<Vector2> poly, System.Func<Vector2, bool> inside, System.Func<Vector2, Vector2, Vector2> cross)
        {
            var result = new List<Vector2>(poly.Count + 4);
            for (int i = 0; i < poly.Count; i++)
            {
                var a = poly[i];
                var b = poly[(i + 1) % poly.Count];
                bool ina = inside(a), inb = inside(b);
                if (ina) result.Add(a);
                if (ina != inb) result.Add(cross(a, b));
            }
            return result;
        }

        private static Vector2 cross_x(Vector2 a, Vector2 b, float x)
        {
            var t = (x - a.x) / (b.x - a.x);
            return new Vector2(x, a.y + (b.y - a.y) * t);
        }

        private static Vector2 cross_y(Vector2 a, Vector2 b, float y)
        {
            var t = (y - a.y) / (b.y - a.y);
            return new Vector2(a.x + (b.x - a.x) * t, y);
        }
    }
}
