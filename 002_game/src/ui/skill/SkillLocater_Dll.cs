/*
 * A world-space skill aim marker. It moves itself to the caster's position, shows the normal or
 * abort pair of center and indicator, and moves the visible indicator to the target location. The
 * last position and location are cached so unchanged values are not reapplied, and Reset clears
 * that cache.
 */
namespace game.ui.skill
{
    using UnityEngine;

    using Serialization = UnityEngine.Serialization;

    using pure.utils.memory;

    public abstract class SkillLocater_Dll : MonoBehaviour, ISkillLocateIndicator
    {
        protected SkillLocater_Dll()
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
            // Both points are lifted by 0.01 and cached after the lift.
            position.y += 0.01f;
            if (this._pos != position)
            {
                this.transform.position = position;
                this._pos = position;
            }
            location.y += 0.01f;
            Transform i = (!aborting) ? this.indicator : this.aIndicator;
            // The abort pair is shown while aborting and the normal pair otherwise, so exactly one
            // pair is visible.
            set_active(this.aCenter, this.aIndicator, aborting);
            set_active(this.center, this.indicator, !aborting);
            // The indicator moves only when the location changes. Toggling aborting at the same
            // location leaves the newly shown indicator where it was last placed.
            if (i && this._loc != location)
            {
                i.position = location;
                this._loc = location;
            }
        }

        /// <summary>
        /// Zeroing the cache makes the next SetPosition apply both values again, unless they equal
        /// zero after the lift.
        /// </summary>
        void ISkillLocateIndicator.Reset()
        {
            this._pos = (this._loc = Vector3.zero);
        }
    }
}
