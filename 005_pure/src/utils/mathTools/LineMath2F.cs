/*
 * Computes 2D intersections and distances for segments, infinite lines and circles using a
 * cross-product parametric form. Each intersection routine first takes the cross of the two
 * direction vectors as a shared denominator, and an exactly zero value means no intersection.
 * SegmentDistance builds on the boolean SegmentsIntersect, and ShapeSegment.HitSegment in turn
 * relies on SegmentDistance. The circle routines project the centre onto line ab and step half a
 * chord length either way along its direction.
 */
using System;
using UnityEngine;

namespace pure.utils.mathTools
{
    public class LineMath2F
    {
        public static bool SegmentsIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d,out Vector2 intersection)
        {
            // pp is zero when the directions are parallel or either segment has zero length, and
            // that case returns false even for overlapping collinear segments.
            float pp = VectorMath.Cross(b - a, d - c);
            if (!pp.Equals(0))
            {
                float uA = VectorMath.Cross(d - c, a - c);
                float uB = VectorMath.Cross(b - a, a - c);
                // ua is the fraction along a→b where the lines cross and ub the fraction along
                // c→d; both must lie in [0,1], ends included, for the point to be on both
                // segments.
                float ua = uA/pp;
                float ub = uB/pp;
                if (ua>=0 && ua<=1 && ub>=0 && ub<=1)
                {
                    // For example a=(0,0), b=(2,0), c=(1,-1), d=(1,1) gives pp=4, uA=2, uB=2, so
                    // ua=ub=0.5 and the intersection is (1,0).
                    intersection = a + (b - a)*ua;
                    return true;
                }
            }
            intersection = Vector2.zero;
            return false;
        }
        
        /// <summary>
        /// Runs the same test as the overload above but never builds the point.
        /// </summary>
        public static bool SegmentsIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float pp = VectorMath.Cross(b - a, d - c);
            if (!pp.Equals(0))
            {
                float uA = VectorMath.Cross(d - c, a - c);
                float uB = VectorMath.Cross(b - a, a - c);
                float ua = uA/pp;
                float ub = uB/pp;
                if (ua>=0 && ua<=1 && ub>=0 && ub<=1)
                {
                    return true;
                }
            }
            return false;
        }

        public static float SegmentDistance(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            if (SegmentsIntersect(a, b, c, d))
            {
                return 0;
            }
            // Segments that do not cross are closest at an endpoint of one of them, so the result
            // is the smallest of the four endpoint-to-other-segment squared distances, rooted
            // once; (0,0)-(1,0) against (0,1)-(1,1) gives 1.
            return (float)Math.Sqrt(Math.Min(Math.Min(Math.Min(Math.Min(float.MaxValue,
                VectorMath.SqrDistanceToSegment(a, c, d)), VectorMath.SqrDistanceToSegment(b, c, d)),
                VectorMath.SqrDistanceToSegment(c, a, b)), VectorMath.SqrDistanceToSegment(d, a, b)));
        }
        
        public static bool LineIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d,out Vector2 intersection)
        {
            float pp = VectorMath.Cross(b - a, d - c);
            if (!pp.Equals(0f))
            {
                float uA = VectorMath.Cross(d - c, a - c);
                // ua is not clamped, so the point may lie beyond either end of a→b or c→d.
                float ua = uA / pp;
                intersection = a + (b - a) * ua;
                return true;
            }
            intersection = Vector2.zero;
            return false;
        }
        
        public static bool LineIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float pp = VectorMath.Cross(b - a, d - c);
            return !pp.Equals(0f);
        }

        public static bool LineIntersect(Line a, Line b, out Vector2 inter)
        {
            var p = VectorMath.Cross(b.direction, a.direction);
            inter = Vector2.zero;
            if (!p.Equals(0))
            {
                // The parameter along a.direction is the cross of b.direction with the offset from
                // a.point to b.point, divided by p.
                inter = a.point + a.direction*(VectorMath.Cross(b.direction, b.point - a.point)/p);
                return true;
            }

            return false;
        }
        
        public static int LineCircleIntersect(Vector2 a, Vector2 b, Vector2 c, float radius, out Vector2 segA, out Vector2 segB)
        {
            segB = segA = Vector2.zero;
            // p is where c projects onto the infinite line through a and b, and pc is the
            // perpendicular from the centre to that line.
            var p = VectorMath.Projection(c-a, b-a) + a;
            var pc = p - c;
            var sqrmgn = pc.sqrMagnitude;
            if (sqrmgn > radius.Sqr())
            {
                return 0;
            }
            // A tangent line gives len 0 and still returns 2 with two equal points; a=(0,0),
            // b=(1,0), c=(0,1), radius 2 gives p=(0,0), len √3 and points (±1.732,0).
            float len = Mathf.Sqrt(radius.Sqr() - sqrmgn);
            var dir = (b-a).normalized;
            segA = p - dir * len;
            segB = p + dir * len;
            return 2;
        }
        /// <returns>0 没有相交. 1 有相交一个点 2 有相交两个点</returns>
        public static int SegmentCircleIntersect(Vector2 a, Vector2 b, Vector2 c, float radius, out Vector2 segA, out Vector2 segB)
        {
            segA = Vector2.zero;
            segB = Vector2.zero;
            var p = VectorMath.Projection(c-a, b-a) + a;
            var pc = p - c;
            var sqrmgn = pc.sqrMagnitude;
            if (sqrmgn > radius.Sqr())
            {
                return 0;
            }
            var len = (float) Math.Sqrt(radius.Sqr() - sqrmgn);
            var dir = (b-a).normalized;
            int size = 0;
            segA = p - dir * len;
            // u is the point's fraction along a→b; bit 1 marks segA on the segment and bit 2 marks
            // segB, so both inside returns 3, and a point off the segment is reset to zero.
            var u = VectorMath.Dot(segA - a, b - a) / (b - a).sqrMagnitude;
            if (u >= 0 && u <= 1)
            {
                size |= 1;
            }
            else
            {
                segA = Vector2.zero;
            }
            segB = p + dir * len;
            u = VectorMath.Dot(segB - a, b - a) / (b - a).sqrMagnitude;
            if (u >= 0 && u <= 1)
            {
                size |= 2;
            }
            else
            {
                segB = Vector2.zero;
            }
            return size;
        }
    }
}
