/*
 * Waits a fixed span of time, measured with input.now, and then completes.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    public class CpxAct_Delay : CpxAction
    {
        public float delay;

        sealed class Context : RpxContext
        {
            /// <summary>
            /// Start time, taken from input.now when the node starts.
            /// </summary>
            internal double time = -1;
        }

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<Context>(input);
            ctx.time = input.now;
            ctx.status = CompStatus.RUNING;
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<Context>(input);
            // Compares the elapsed time with delay. Started at 10 with a delay of 2, the node
            // completes at now 12; a delay of zero or less completes on the first update.
            if (input.now - ctx.time >= delay)
                ctx.status = CompStatus.COMPLETE;
            return ctx.status.Get();
        }
    }
}
