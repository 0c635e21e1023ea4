/*
 * Assigns the configured ActionMode to the host entity in OnStart and marks the shared
 * zero-context complete, so the node finishes immediately and OnUpdate just returns Success.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using game.ai.entity;
using game.mono.data;
using Context = pure.stateMachine.machine.RpxZero;

namespace game.ai.machine.action.npc
{
    public class AIAct_SetMode : CpxAction
    {
        public ActionMode mode;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context context = GetContext<Context>(input);
            context.status                          = CompStatus.COMPLETE;
            input.GetEntity<IModelEntity>().mode = mode;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) { return BehaviorStatus.Success; }
    }
}
