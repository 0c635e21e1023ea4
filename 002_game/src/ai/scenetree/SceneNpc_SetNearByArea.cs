/*
 * Configures the range on the host's nearby data at start: mode and radius are copied, area, an
 * instance id, is resolved to an EventArea_Dll, and then the node completes.
 */
using game.mono.area;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_SetNearByArea : SceneActBase
    {

        public RangeMode mode;

        public float radius;

        public int area;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var data = input.host.nearbyData;
            // Hosts without nearby data are left unchanged, but the node still completes.
            if (data != null)
            {
                data.range.mode = mode;
                data.range.radius = radius;
                // An id of -1 sets the area to null; any other id goes through the lookup.
                data.range.area = area == -1 ? null : GameObjectUtils.InstanceIdToObject<EventArea_Dll>(area);
            }

            GetContext<DefaultContext>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
