/*
 * Stays running while it is active: it marks its context running at start and reports Running on
 * every update, so it never finishes by itself.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    public class CpxAct_DebugScope : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxZero>(input);
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Running;
        }
    }
}
