/*
 * Parallel composite that ticks every unfinished child in the same update. Children that already
 * completed or failed are skipped, and a child that finishes now is stopped. The node keeps
 * running while any child runs. Once none runs, it succeeds if at least one child completed and
 * fails if all of them failed.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    //  并发 / 并行
    public class CpxAct_Parallel : CpxAct_Composite
    {
        protected override RpxContext get_context(CpxInput input)
        {
            return this.GetContext<RpxZero>(input);
        }

        protected override void on_start(CpxInput input, CpxOutput output)
        {
        }

        // 没有任何失败的情况下，只要有一个节点running，则该状态return running
        protected override BehaviorStatus on_update(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxZero>(input);
            bool running = false;
            bool done = true;

            for (int i = 0, count = base.numChildren; i < count; ++i)
            {
                var child = GetChildAt(i);

                switch (child.GetStatus(input))
                {
                    case CompStatus.FAILURE:
                        continue;

                    // A child that already completed only records that a success has happened.
                    case CompStatus.COMPLETE:
                        done = false;
                        continue;

                    default:
                        var status = child.Update(input, output);
                        switch (status)
                        {
                            case BehaviorStatus.Success:
                                child.Stop(input, output);
                                done = false;
                                break;

                            case BehaviorStatus.Running:
                                running = true;
                                done = false;
                                break;

                            // Failure leaves done untouched, so done stays true only while no
                            // child has completed or is running.
                            case BehaviorStatus.Failure:
                                child.Stop(input, output);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        continue;
                }
            }


            if (running)
                return BehaviorStatus.Running;
            // No child completed, which includes the case of no children at all, so the node
            // records failure. For example, children that end failed, failed, completed give
            // Success, while three failed children give Failure.
            if (done)
            {
                ctx.status = CompStatus.FAILURE;
                return BehaviorStatus.Failure;
            }
            ctx.status = CompStatus.COMPLETE;
            return BehaviorStatus.Success;
        }
    }
}
