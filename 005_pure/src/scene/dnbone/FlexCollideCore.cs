using pure.scene.enumerators;
using UnityEngine;

namespace pure.scene.dnbone {
    /// <summary>An abstract collider class.</summary>
    public abstract class FlexCollideCore : MonoBehaviour {
        /// <summary>
        ///      <para>Selects whether particles are constrained to be outside or inside the sphere or capsule.</para>
        ///   </summary>
        public Bound bound;

        /// <summary>
        /// The base leaves the position untouched. Overrides move the particle through the ref
        /// parameter to keep it outside or inside, as bound selects.
        /// </summary>
        public virtual void Collide(ref Vector3 particlePosition, float particleRadius) {
        }

        public enum Bound {
            Outside,
            Inside
        }

        [Tooltip("The axis of the capsule's height.")]
        public Axis axis = Axis.Y;

        [Tooltip("The center of the sphere or capsule, in the object's local space.")]
        public Vector3 center = Vector3.zero;
    }
}
