/*
 * Acts as an instant action: OnStart sets the shared zero-context status to COMPLETE and OnUpdate
 * returns Success unconditionally, without touching any host task or the task manager.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using Context = pure.stateMachine.machine.RpxZero;

namespace game.ai.machine.action.htask
{
    public class HostAct_SetTaskStatus : CpxAction
    {
        public CompStatus value;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context context = GetContext<Context>(input);
            context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
