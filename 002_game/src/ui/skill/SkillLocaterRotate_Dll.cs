/*
 * A world-space skill aim marker. It moves itself to the caster's position, shows either the
 * normal pair or the abort pair of center and indicator, and turns the visible indicator about Y
 * toward the target location. The last position and location are cached so unchanged values are
 * not reapplied, and Reset clears that cache.
 */
namespace game.ui.skill
{
    using UnityEngine;

    using Serialization = UnityEngine.Serialization;

    using pure.utils.memory;
    using pure.utils.mathTools;

    public abstract class SkillLocaterRotate_Dll : MonoBehaviour, ISkillLocateIndicator
    {
        protected SkillLocaterRotate_Dll()
        {
        }
        public Transform center;

        public Transform aCenter;

        [Serialization.FormerlySerializedAs("indexer")]
        public Transform indicator;

        public Transform aIndicator;

        private Vector3 _pos;

        private Vector3 _loc;

        private static void set_active(Transform b, Transform i, bool v)
        {
            if ((bool)b) GameObjectUtils.SetActive(b.gameObject, v);
            if ((bool)i) GameObjectUtils.SetActive(i.gameObject, v);
        }

        void ISkillLocateIndicator.SetPosition(Vector3 position, Vector3 location, bool aborting)
        {
            // Raised by 0.01 above the given height. The cache stores the raised value, so
            // comparisons use it too.
            position.y += 0.01f;
            if (this._pos != position)
            {
                this.transform.position = position;
                this._pos = position;
            }
            location.y += 0.01f;
            Transform i = (!aborting) ? this.indicator : this.aIndicator;
            // Exactly one pair is active: the abort pair while aborting, the normal pair
            // otherwise.
            set_active(this.aCenter, this.aIndicator, aborting);
            set_active(this.center, this.indicator, !aborting);
            // The rotation is recomputed only when the location changes. Switching aborting with
            // the same location leaves the newly shown indicator at its previous angle.
            if (i && this._loc != location)
            {
                this._loc = location;
                Vector3 dir = location - position;
                // CalcOrientation turns the flat direction into the angle used as the Y Euler
                // rotation.
                float v = dir.CalcOrientation();
                i.transform.eulerAngles = new Vector3(0f, v, 0f);
            }
        }

        /// <summary>
        /// Zeroing the cache makes the next SetPosition reapply both values, unless they equal zero
        /// after the 0.01 lift.
        /// </summary>
        void ISkillLocateIndicator.Reset()
        {
            this._pos = (this._loc = Vector3.zero);
        }
    }
}
