/*
 * Does no work of its own: it marks its context running at start and reports Running on each
 * update, so it never finishes by itself.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    //just update child
    public class CpxAct_Nothing : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = this.GetContext<RpxZero>(input);
            context.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Running;
        }
    }
}
