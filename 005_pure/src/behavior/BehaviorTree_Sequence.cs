/*
 * Composite that runs enabled children one after another and keeps the current index in its
 * context, so a running child is resumed on the next tick. It succeeds after the last child
 * succeeds and fails at the first child that fails.
 */
using System;
using pure.database.structure.tree;

namespace pure.behavior
{
    public abstract class BehaviorTree_Sequence<T1, T2> : BehaviorComposition<T1, T2>
        where T1 : class, IBehaviorInput
        where T2 : class, IBehaviorOutput
    {

        protected sealed override void on_start(T1 input, T2 output)
        {
            var context = GetContext<IndexComponentContext>(input);
            context.index = 0;
        }

        protected sealed override CompositeContext get_context(T1 input)
        {
            return GetContext<IndexComponentContext>(input);
        }

        protected sealed override BehaviorStatus on_update(T1 input, T2 output)
        {
            var context = GetContext<IndexComponentContext>(input);

            // Example: with three children, if the first succeeds and the second runs, the tick
            // returns Running with index 1.
            while (context.index < numChildren)
            {
                var child = GetChildAt(context.index);
                if (!child.enabled)
                {
                    context.index++;
                    continue;
                }
                var st = child.Update(input, output);
                switch (st)
                {
                    case BehaviorStatus.Running:
                        return BehaviorStatus.Running;
                    case BehaviorStatus.Success:
                        // Several children can finish within one tick, since the loop continues
                        // after each success.
                        child.Stop(input, output);
                        context.index++;
                        break;
                    case BehaviorStatus.Failure:
                        child.Stop(input, output);
                        context.status = CompStatus.FAILURE;
                        return st;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }


            // No children, or only disabled ones, lead straight here with Success.
            context.status = CompStatus.COMPLETE;
            return BehaviorStatus.Success;
        }
    }
}
