/*
 * Composite that tries enabled children in order and keeps the index in its context across ticks.
 * It succeeds with the first child that succeeds and fails only after every child has failed.
 * After a reset, on_start sets the index back to 0, so the next loop starts again at the first
 * child.
 */
using System;
using pure.database.structure.tree;

namespace pure.behavior
{
    /// <summary>
    /// when a child fails you can progress to the next child; 
    /// when a child is successful you have to start over at the beginning for the next loop
    /// </summary>
    public abstract class BehaviorTree_SequenceSelector<T1, T2> : BehaviorComposition<T1, T2>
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

            // Example: with children A and B, A failing while B runs gives Running at index 1; B
            // then succeeding gives Success.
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
                        child.Stop(input, output);
                        context.status = CompStatus.COMPLETE;
                        return st;
                    case BehaviorStatus.Failure:
                        child.Stop(input, output);
                        context.index++;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }


            // With no enabled children the loop ends at once and the node fails.
            context.status = CompStatus.FAILURE;
            return BehaviorStatus.Failure;
        }


    }
}
