/*
 * Keeps the renderer's pooled instance at a named bone of the entity, shifted by a world-space
 * offset, on each tick.
 */
using UnityEngine;

namespace game.ai.entity
{
    public class AuxRenderer : AuxRendererBase
    {
        /// <summary>
        /// With this constructor the renderer never expires by time.
        /// </summary>
        public AuxRenderer(string prefab, string bone) : this(prefab, "body", bone, double.MaxValue)
        {
        }

        public AuxRenderer(string prefab, string bone, double end) : base(prefab, end)
        {
            _bone = bone;
        }

        public AuxRenderer(string prefab, string body, string bone, double end) : base(prefab, end)
        {
            _bone = bone;
        }


        public Vector3 offset;
        private readonly string _bone;

        protected override void UpdatePosition(Transform t, double now)
        {
            if (!t) return;
            var slot = entity.boneCollection.GetSlot(_bone);
            // The slot is looked up by name on every tick.
            t.position = slot.position + offset;
        }
    }
}
