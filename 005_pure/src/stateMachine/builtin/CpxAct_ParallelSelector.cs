/*
 * Parallel selector. Each update it goes through the children in order, ticking those still in
 * progress, and succeeds as soon as one child has completed or completes now. Failed children are
 * stopped and skipped, or, with stopOnfail, they end the node with Failure. The node keeps running
 * while a child runs and fails once none does.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    // 并发（复合）选择节点
    public class CpxAct_ParallelSelector : CpxAct_Composite
    {
        /// <summary>
        /// Checked only for a child whose status was already failure from an earlier update. A
        /// child that fails during this update is stopped, and the loop moves on.
        /// </summary>
        public bool stopOnfail;

        protected override RpxContext get_context(CpxInput input)
        {
            return this.GetContext<RpxZero>(input);
        }

        protected override void on_start(CpxInput input, CpxOutput output)
        {
        }

        protected override BehaviorStatus on_update(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxZero>(input);
            bool running = false;

            for (int i = 0, count = base.numChildren; i < count; ++i)
            {
                var child = GetChildAt(i);
                var status = child.GetStatus(input);

                switch (status)
                {
                    // A child that completed earlier returns Success at once, and the children
                    // after it are not ticked.
                    case CompStatus.COMPLETE:
                        return BehaviorStatus.Success;

                    case CompStatus.FAILURE:
                        if (stopOnfail)
                            return BehaviorStatus.Failure;
                        break;

                    default:
                        switch (child.Update(input, output))
                        {
                            case BehaviorStatus.Success:
                                child.Stop(input, output);
                                ctx.status = CompStatus.COMPLETE;
                                return BehaviorStatus.Success;

                            case BehaviorStatus.Failure:
                                child.Stop(input, output);
                                break;

                            case BehaviorStatus.Running:
                                running = true;
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        break;
                }
            }

            // With no children, or with every child failed, the result is Failure.
            return running ? BehaviorStatus.Running : BehaviorStatus.Failure;
        }
    }
}
