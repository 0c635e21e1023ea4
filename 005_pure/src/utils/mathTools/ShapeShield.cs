/*
 * A shield as a flat line segment that tests whether circles, sectors and moving segments reach
 * it. Each Hit method rebuilds the two ends a and b from orient, distance and width, then rejects
 * targets on the back side of that segment. After that, a circle needs to lie within its radius of
 * the segment. A sector needs the segment to cross its circle at a point inside its angle. A
 * segment needs to move against the shield and cross it.
 */
using UnityEngine;

namespace pure.utils.mathTools
{
    public struct ShapeShield
    {
        /// <summary>
        /// Full length of the shield segment; each end sits half of this from its center.
        /// </summary>
        public float width;
        /// <summary>
        /// How far the segment's center sits ahead of position along the rotated forward.
        /// </summary>
        public float distance;
        public float orient;
        public Vector3 position;

        public bool Hit(ShapeCircle circle)
        {
            var forward = VectorMath.Rotate(Vector3.forward, orient);
            // Perpendicular to forward in the XZ plane. With forward (0,0,1), position at the
            // origin, distance 2 and width 4, right is (-1,0,0), center is (0,0,2), a is (2,0,2)
            // and b is (-2,0,2).
            var right = new Vector3(-forward.z, 0, forward.x);
            var center = position + forward.normalized * distance;
            var a = center - right.normalized * width * 0.5f;
            var b = center + right.normalized * width * 0.5f;
            // Targets for which Sign gives a negative value for (target - a) against (b - a) are
            // rejected before any distance test, so the shield counts from one side only.
            if (VectorMath.Sign(VectorMath.ToVec2(circle.position - a), VectorMath.ToVec2(b - a)) < 0)
            {
                return false;
            }
            return VectorMath.DistanceToSegment(VectorMath.ToVec2(circle.position), VectorMath.ToVec2(a), VectorMath.ToVec2(b)) <= circle.radius;
        }

        public bool Hit(ShapeSector sector)
        {
            var forward = VectorMath.Rotate(Vector3.forward, orient);
            var right = new Vector3(-forward.z, 0, forward.x);
            var center = this.position + forward.normalized * distance;
            var a = center - right.normalized * width * 0.5f;
            var b = center + right.normalized * width * 0.5f;
            if (VectorMath.Sign(VectorMath.ToVec2(sector.position - a), VectorMath.ToVec2(b - a)) < 0)
            {
                return false;
            }
            Vector2 pointA, pointB;
            // count is how many points the segment's line shares with the sector's circle: 0, 1 or
            // 2.
            int count = LineMath2F.LineCircleIntersect(VectorMath.ToVec2(a), VectorMath.ToVec2(b), VectorMath.ToVec2(sector.position), sector.radius, out pointA, out pointB);
            if (count == 0)
            {
                return false;
            }
            var forward2 = VectorMath.ToVec2(VectorMath.Rotate(Vector3.forward, sector.orient));
            // Half the sector's opening. For example, a 90 degree sector accepts points up to 45
            // degrees from its forward.
            var degree = sector.angle * 0.5f;
            var position = VectorMath.ToVec2(sector.position);
            if (count == 1)
            {
                return VectorMath.DegreeTo(pointA - position, forward2) <= degree;
            }
            // The chord's midpoint is checked as well as its ends, so a chord whose ends both lie
            // outside the sector's angle still counts if its middle falls inside it.
            return VectorMath.DegreeTo((pointA + pointB) * 0.5f - position, forward2) <= degree
                    || VectorMath.DegreeTo(pointA - position, forward2) <= degree
                    || VectorMath.DegreeTo(pointB - position, forward2) <= degree;
        }

        public bool Hit(ShapeSegment segment)
        {
            var forward = VectorMath.Rotate(Vector3.forward, orient);
            var right = new Vector3(-forward.z, 0, forward.x);
            var center = position + forward.normalized * distance;
            var a = center - right.normalized * width * 0.5f;
            var b = center + right.normalized * width * 0.5f;
            if (VectorMath.Sign(VectorMath.ToVec2(segment.position - a), VectorMath.ToVec2(b - a)) < 0)
            {
                return false;
            }
            // A segment whose forward points the same general way as the shield faces (positive
            // dot product) is ignored.
            if (Vector3.Dot(segment.forward, forward) > 0)
            {
                return false;
            }
            return segment.HitSegment(a, b);
        }

        public override string ToString()
        {
            return string.Format("shield(P:{0}, rot:{1}, w:{2}, d:{3} )",
                VectorMath.ToStringF(position), orient, width, distance);

        }
    }
}
