/*
 * Records the host's current position as its birth point when the host data is an Aux_Npc, then
 * completes; other hosts complete without any change.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_SetBirthPlace : SceneActBase
    {
        
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<DefaultContext>(input);
            var npc = input.host.data as Aux_Npc;
            if (npc != null)
            {
                npc.SetBirthPoint(input.host.position); 
            }

            context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<DefaultContext>(input);
            // OnStart sets COMPLETE on every path, so this returns Success after start.
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
