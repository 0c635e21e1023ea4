/*
 * Resets the control's parameters when it starts and completes at once, so every update reports
 * Success.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    public class CpxAct_RewindParameter : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            // Done in OnStart, so the reset happens once per activation rather than once per
            // update.
            input.GetParam().Reset();
            var ctx = this.GetContext<RpxZero>(input);
            ctx.status =  CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
