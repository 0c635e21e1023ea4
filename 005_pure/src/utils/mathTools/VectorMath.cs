using UnityEngine;

namespace pure.utils.mathTools
{
    /// <summary>
    /// Ground-plane vector helpers. A Vector3 maps to the plane as (x, z) (ToVec2) and a Vector2
    /// back as (x, 0, y) (ToVec3). An orientation is a yaw in degrees, clockwise seen from above,
    /// 0 facing +z: Rotate(Vector3.forward, o) is (sin o, 0, cos o) and CalcOrientation(v) is the
    /// inverse, in [0, 360). Angles, Cross and Sign on Vector2 use the same (x, z) plane.
    /// verts, uvs and vertex are shared 4-element scratch buffers for building one quad; hold no
    /// reference to them across calls.
    /// </summary>
    public static class VectorMath
    {
        public static readonly Vector3[] verts = new Vector3[4];
        public static readonly Vector2[] uvs = new Vector2[4];
        public static readonly UIVertex[] vertex = new UIVertex[4];

        public static Vector2 ToVec2(this Vector3 v)
        {
            return new Vector2(v.x, v.z);
        }

        public static Vector3 ToVec3(this Vector2 v)
        {
            return new Vector3(v.x, 0, v.y);
        }

        /// <summary>
        /// Turns v about the y axis by angle degrees (clockwise seen from above).
        /// </summary>
        public static Vector3 Rotate(this Vector3 v, float angle)
        {
            var r = angle * Mathf.Deg2Rad;
            var s = Mathf.Sin(r);
            var c = Mathf.Cos(r);
            return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
        }

        /// <summary>
        /// The plane form of Rotate: Rotate(Vector2.up, o) is (sin o, cos o).
        /// </summary>
        public static Vector2 Rotate(this Vector2 v, float angle)
        {
            var r = angle * Mathf.Deg2Rad;
            var s = Mathf.Sin(r);
            var c = Mathf.Cos(r);
            return new Vector2(v.x * c + v.y * s, v.y * c - v.x * s);
        }

        /// <summary>
        /// Yaw of a direction in degrees [0, 360); y is ignored. A zero vector gives 0.
        /// </summary>
        public static float CalcOrientation(this Vector3 dir)
        {
            return CalcOrientV2(new Vector2(dir.x, dir.z));
        }

        public static float CalcOrientV2(Vector2 dir)
        {
            var a = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
            return a < 0 ? a + 360f : a;
        }

        /// <summary>
        /// Snaps an angle to the nearest step of supportAngle degrees, the steps counted from
        /// angleOffset; the result lies in [0, 360).
        /// </summary>
        public static float LimitAngle(float angle, float supportAngle, float angleOffset)
        {
            if (supportAngle == 0) return angle;
            var a = Mathf.Round((angle - angleOffset) / supportAngle) * supportAngle + angleOffset;
            a %= 360f;
            return a < 0 ? a + 360f : a;
        }

        /// <summary>
        /// Snaps a direction to the nearest of count directions spread evenly from +z, keeping
        /// its length on the plane and its y.
        /// </summary>
        public static Vector3 IntDegree(Vector3 dir, int count)
        {
            var len = new Vector2(dir.x, dir.z).magnitude;
            if (len == 0 || count <= 0) return dir;
            var snapped = LimitAngle(CalcOrientation(dir), 360f / count, 0);
            var v = Rotate(Vector3.forward, snapped) * len;
            v.y = dir.y;
            return v;
        }

        /// <summary>
        /// The z component of the cross product a x b taken as 3D vectors (x, y, 0).
        /// </summary>
        public static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        public static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        /// <summary>
        /// Side of p relative to dir: 1 when Cross(p, dir) is positive, -1 when negative, 0 on
        /// the line.
        /// </summary>
        public static int Sign(Vector2 p, Vector2 dir)
        {
            var c = Cross(p, dir);
            return c > 0 ? 1 : c < 0 ? -1 : 0;
        }

        /// <summary>
        /// The unsigned angle between a and b in degrees, 0 to 180.
        /// </summary>
        public static float DegreeTo(Vector2 a, Vector2 b)
        {
            return Vector2.Angle(a, b);
        }

        /// <summary>
        /// The left perpendicular on the plane: (x, y) gives (-y, x).
        /// </summary>
        public static Vector2 GetPerp(this Vector2 v)
        {
            return new Vector2(-v.y, v.x);
        }

        /// <summary>
        /// v with its length capped at max.
        /// </summary>
        public static Vector3 Truncate(this Vector3 v, float max)
        {
            var sqr = v.sqrMagnitude;
            if (sqr <= max * max) return v;
            return v * (max / Mathf.Sqrt(sqr));
        }

        /// <summary>
        /// The projection of a onto the line of b; a zero b gives zero.
        /// </summary>
        public static Vector2 Projection(Vector2 a, Vector2 b)
        {
            var sqr = b.sqrMagnitude;
            if (sqr == 0) return Vector2.zero;
            return b * (Dot(a, b) / sqr);
        }

        public static Vector2 NearestToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a;
            var sqr = ab.sqrMagnitude;
            if (sqr == 0) return a;
            var t = Mathf.Clamp01(Dot(p - a, ab) / sqr);
            return a + ab * t;
        }

        public static Vector3 NearestToSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            var ab = b - a;
            var sqr = ab.sqrMagnitude;
            if (sqr == 0) return a;
            var t = Mathf.Clamp01(Dot(p - a, ab) / sqr);
            return a + ab * t;
        }

        public static float SqrDistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            return (p - NearestToSegment(p, a, b)).sqrMagnitude;
        }

        public static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            return Mathf.Sqrt(SqrDistanceToSegment(p, a, b));
        }

        public static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            return (p - NearestToSegment(p, a, b)).magnitude;
        }

        /// <summary>
        /// True when point lies within halfAngle degrees either side of the facing orient seen
        /// from center, and no farther from center than extRadius (unlimited by default). The
        /// comparison is on the plane; the center itself counts as inside.
        /// </summary>
        public static bool InSector(Vector3 point, Vector3 center, float orient, float halfAngle, float extRadius = float.MaxValue)
        {
            var d = ToVec2(point - center);
            if (d.sqrMagnitude > extRadius * extRadius) return false;
            if (d == Vector2.zero) return true;
            return DegreeTo(d, Rotate(Vector2.up, orient)) <= halfAngle;
        }

        public static bool IsNaN(this Vector3 v)
        {
            return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z);
        }

        public static bool IsNaN(this ref Matrix4x4 m)
        {
            for (var i = 0; i < 16; i++)
            {
                if (float.IsNaN(m[i])) return true;
            }

            return false;
        }

        /// <summary>
        /// The mean of the points.
        /// </summary>
        public static void CalcPolyCenter(Vector3[] points, out Vector3 center)
        {
            center = Vector3.zero;
            if (points == null || points.Length == 0) return;
            for (var i = 0; i < points.Length; i++)
            {
                center += points[i];
            }

            center /= points.Length;
        }

        /// <summary>
        /// True when the point is in front of the camera and inside its viewport.
        /// </summary>
        public static bool InCamera(Camera cam, Vector3 position)
        {
            var v = cam.WorldToViewportPoint(position);
            return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        }

        /// <summary>
        /// True when some of the bounds is in the camera's view: the viewport rect of its corners
        /// in front of the camera overlaps the viewport.
        /// </summary>
        public static bool InCamera(this Camera cam, Bounds bounds)
        {
            var min = bounds.min;
            var max = bounds.max;
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            var any = false;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
                var v = cam.WorldToViewportPoint(corner);
                if (v.z <= 0) continue;
                any = true;
                x0 = Mathf.Min(x0, v.x); y0 = Mathf.Min(y0, v.y);
                x1 = Mathf.Max(x1, v.x); y1 = Mathf.Max(y1, v.y);
            }
            return any && x1 >= 0 && x0 <= 1 && y1 >= 0 && y0 <= 1;
        }

        /// <summary>
        /// The world point as a local point of rect seen through uiCam (null for an overlay
        /// canvas). False when the point is behind the world camera.
        /// </summary>
        public static bool TryWorldToUI(Vector3 position, Camera worldCam, RectTransform rect, Camera uiCam, out Vector2 anchor)
        {
            anchor = Vector2.zero;
            if (!worldCam || !rect) return false;
            var screen = worldCam.WorldToScreenPoint(position);
            if (screen.z < 0) return false;
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screen, uiCam, out anchor);
        }

        public static bool TryWorldToUI(Vector3 position, Camera worldCam, RectTransform rect, out Vector2 anchor)
        {
            return TryWorldToUI(position, worldCam, rect, null, out anchor);
        }

        public static string ToStringF(this Vector3 v)
        {
            return string.Format("({0:F3}, {1:F3}, {2:F3})", v.x, v.y, v.z);
        }
    }
}
