/*
 * Tests, or waits for, a target entity being on a given nav layer, or not being on it. Each update
 * resolves target from the host. An unresolved target keeps the node running; otherwise the layer
 * test is compared with isOn and the node completes, keeps running under untilSuccess, or fails.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    public sealed class SceneAct_OnNavLayer : SceneActBase
    {
        public TargetObject target;

        public int layer;

        public bool untilSuccess;

        public bool isOn;

        public int npcId;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<DefaultContext>(input);
            IModelEntity entity;
            target.TryGet(input.host, out entity);
            // Having no target yet is not a failure, even when untilSuccess is false.
            if (entity == null)
            {
                context.status = CompStatus.RUNING;
            }
            else
            {
                bool ret = (entity.navLayer == layer);
                // Comparing with isOn flips the test: with isOn false, an entity on layer 2 when
                // layer is 2 gives false, so the node does not complete.
                ret = ret == isOn;
                if (ret)
                {
                    context.status = CompStatus.COMPLETE;
                }
                else if (untilSuccess)
                {
                    context.status = CompStatus.RUNING;
                }
                else
                {
                    context.status = CompStatus.FAILURE;
                }
            }

            return context.status == CompStatus.COMPLETE
                ? BehaviorStatus.Success
                : context.status == CompStatus.FAILURE
                    ? BehaviorStatus.Failure
                    : BehaviorStatus.Running;
        }
    }
}
