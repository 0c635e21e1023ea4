/*
 * Effect renderer that passes its base the current system time plus duration (for example, now
 * plus 2 when duration is 2). On each update it moves the transform to the entity's position.
 */
using game.physic;
using pure.ticker;

namespace game.ai.entity
{
    public class DuetimeFxRenderer : AuxRendererBase
    {
        public int uuid;

        public DuetimeFxRenderer(string prefab, float duration)
            : base(prefab, SystemTime.GetTime() + duration)
        {
        }

        protected override void UpdatePosition(UnityEngine.Transform t, double now)
        {
            t.position = entity.position;
        }
    }
}
