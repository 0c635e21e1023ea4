/*
 * Sets activeValue on the Teleport_Dll found by instance id and completes in OnStart. A missing
 * teleport is skipped and the node still succeeds.
 */
using game.mono.mono;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;

namespace game.ai.scenetree
{

    public sealed class SceneAct_TeleportActive : SceneActBase
    {

        public int teleport;

        public bool active;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);

            var tel = GameObjectUtils.InstanceIdToObject<Teleport_Dll>(teleport);

            if (tel)
            {
                // Only the component's flag changes; the node does not wait for anything that
                // follows from it.
                tel.activeValue = active;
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
