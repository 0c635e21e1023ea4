using pure.scene.enumerators;
using UnityEngine;

namespace pure.scene.dnbone {
    /// <summary>
    /// A sphere, or a capsule along axis when height exceeds twice the radius, that keeps bone
    /// particles outside or inside it, as bound selects. Sizes scale with the object's x scale.
    /// </summary>
    public abstract class FlexCollideBone_Dll : FlexCollideCore {
        public float radius = 0.5f;
        public float height = 0;

        public override void Collide(ref Vector3 particlePosition, float particleRadius) {
            float r = radius * Mathf.Abs(transform.lossyScale.x);
            float h = height * 0.5f - radius;
            if (h <= 0) {
                push(ref particlePosition, particleRadius, transform.TransformPoint(center), r);
                return;
            }
            Vector3 dir = axis == Axis.X ? Vector3.right : axis == Axis.Y ? Vector3.up : Vector3.forward;
            Vector3 c0 = transform.TransformPoint(center - dir * h);
            Vector3 seg = transform.TransformPoint(center + dir * h) - c0;
            // The nearest point on the capsule's segment is the centre of the sphere to test.
            float t = Mathf.Clamp01(Vector3.Dot(particlePosition - c0, seg) / seg.sqrMagnitude);
            push(ref particlePosition, particleRadius, c0 + seg * t, r);
        }

        private void push(ref Vector3 p, float particleRadius, Vector3 c, float r) {
            Vector3 off = p - c;
            float sq = off.sqrMagnitude;
            if (bound == Bound.Outside) {
                float d = r + particleRadius;
                if (sq > 0 && sq < d * d) p = c + off * (d / Mathf.Sqrt(sq));
            } else {
                float d = Mathf.Max(r - particleRadius, 0);
                if (sq > d * d) p = c + off * (d / Mathf.Sqrt(sq));
            }
        }
    }
}
