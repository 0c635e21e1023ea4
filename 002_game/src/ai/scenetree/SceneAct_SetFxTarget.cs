/*
 * Resolves targetObj against the host and stores it as output.fxTarget, which the effect act aims
 * at instead of a random point. The node completes at once.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetFxTarget : SceneActBase
    {
        public TargetObject targetObj;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            IModelEntity target;
            if (!targetObj.TryGet(input.host, out target))
            {
                // The throw happens before output.fxTarget is assigned, so any earlier target
                // stays in place.
                throw new UnityException($"{targetObj} is not IModelEntity");
            }

            output.fxTarget = target;
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {

            return BehaviorStatus.Success;
        }
    }
}
