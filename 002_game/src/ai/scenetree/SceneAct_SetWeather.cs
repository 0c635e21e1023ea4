/*
 * Sets a new update mode and index on the WeatherManager_Dll found by instance id, then completes.
 * If no object matches the id, the node still succeeds and nothing changes.
 */
using game.mono.fx;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;

namespace game.ai.scenetree
{

    public sealed class SceneAct_SetWeather : SceneActBase
    {

        public int weather;

        public WeatherManager_Dll.UpdateMode mode;

        public int index;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);

            var wea = GameObjectUtils.InstanceIdToObject<WeatherManager_Dll>(weather);

            if (wea)
            {
                wea.updateMode = mode;
                // The index is passed as is; no range check against the manager's entries happens
                // here.
                wea.currentIndex = index;
            }
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
