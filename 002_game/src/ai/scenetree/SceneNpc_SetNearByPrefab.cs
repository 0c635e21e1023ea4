/*
 * Stores the configured prefab string on the host's nearby data at start, skipping hosts that have
 * no nearby data, and completes immediately, so every update reports success.
 */
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_SetNearByPrefab : SceneActBase
    {
        public string prefab;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var data = input.host.nearbyData;
            if (data != null)
            {
                data.prefab = prefab;
            }

            GetContext<DefaultContext>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
