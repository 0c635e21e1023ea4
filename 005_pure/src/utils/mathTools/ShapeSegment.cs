/*
 * Describes a flat strip that starts at position, runs length along forward and is thickness wide;
 * it can write out its four corners or test a segment against itself in 2D.
 */
using UnityEngine;

namespace pure.utils.mathTools
{
    public struct ShapeSegment
    {
        public Vector3 position;
        public Vector3 forward;
        public float thickness;
        public float length;

        public Vector3 end()
        {
            return position + forward.normalized * length;
        }

        /// <summary>
        /// Pins the array and writes indices 0–3, so it must hold at least four elements.
        /// </summary>
        public unsafe void Fill(Vector3[] vertics)
        {
            fixed (Vector3* p = vertics)
            {
                Fill(p);
            }
        }

        public bool HitSegment(Vector3 t, Vector3 f)
        {
            // A hit means the two segments, reduced to 2D, come closer than half the thickness.
            return LineMath2F.SegmentDistance(t.ToVec2(), f.ToVec2(), position.ToVec2(), end().ToVec2())
                   < thickness * 0.5f;
        }

        public unsafe void Fill(Vector3 * vertics)
        {
            var fwd = forward.normalized;
            // uv is the horizontal side offset of half the thickness; it is zero when forward is
            // vertical, which collapses the strip to a line.
            var uv = Vector3.Cross(fwd, Vector3.up) * (thickness*0.5f);
            var end = fwd * length + position;
            vertics[0] = position - uv;
            vertics[1] = end - uv;
            vertics[2] = end + uv;
            vertics[3] = position + uv;
        }


        public override string ToString()
        {
            return string.Format("segement(P:{0}, fwd: {1},thick:{2},len:{3})", position.ToStringF(), forward.ToStringF(), thickness, length);
        }
    }
}
