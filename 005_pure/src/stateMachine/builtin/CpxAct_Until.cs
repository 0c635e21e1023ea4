/*
 * Base for decorators that run their single child and let a derived Check decide, from the child's
 * result each update, whether to keep going, restart the child or finish. Only the first child is
 * used, and having none throws at start.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.debug;

namespace pure.stateMachine.builtin
{
    // when condition is true stop 
    public abstract class CpxAct_Until : CpxAction
    {
        protected enum UntilStatus
        {
            Reset,
            Running,
            Done
        }

        /// <summary>
        /// Maps the child's status for this update to the next step.
        /// </summary>
        protected abstract UntilStatus Check(BehaviorStatus ctx);

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            if (numChildren == 0)
                throw new Exception("the number children is 0");
            if (numChildren > 1)
                GlobalLogger.Error($"number children {numChildren} > 1, only first only is working");
            this.GetContext<RpxZero>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxZero>(input);

            if (ctx.status == CompStatus.RUNING)
            {
                var child = GetChildAt(0);
                var status = child.Update(input, output);
                switch (Check(status))
                {
                    case UntilStatus.Running:
                        break;

                    // The child is reset so that it starts again on the next update, while the
                    // node itself stays running.
                    case UntilStatus.Reset:
                        child.Reset(input,output);
                        break;
                    case UntilStatus.Done:
                        // Once the node is complete, later updates skip the child and only return
                        // the stored status.
                        ctx.status = CompStatus.COMPLETE;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return ctx.status.Get();
        }
    }
}
