/*
 * Clears every queued host task through HostTaskManager.ClearTask as soon as it starts, marking
 * its shared zero-context complete; OnUpdate then reports Success unconditionally.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using Context = pure.stateMachine.machine.RpxZero;

namespace game.ai.machine.action.htask
{
    public class HostAct_ClearTask : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            Context context = GetContext<Context>(input);
            context.status = CompStatus.COMPLETE;
            HostTaskManager.ClearTask();
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
