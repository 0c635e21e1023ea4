/*
 * Scene act node that switches the host's runtime controller to the state machine named by
 * machine, and finishes in the same step.
 */
using game.ai.entity;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.stateMachine.machine;
using UnityEngine;
namespace game.ai.scenetree
{
    public sealed class SceneAct_ChangeCpx : SceneActBase
    {
        public string machine;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<DefaultContext>(input);
            context.status = CompStatus.COMPLETE;
            // If no machine by that name is found, the controller is left unchanged and the node
            // still completes.
            if (MachineFileUtils.TryGet(machine, out CpxController och))
            {
                input.host.runtimeController.ChangeSource(och);
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<DefaultContext>(input);
            // OnStart has already set the status to COMPLETE, so this returns Success.
            return context.status == CompStatus.RUNING ? BehaviorStatus.Failure : BehaviorStatus.Success;
        }
    }
}
