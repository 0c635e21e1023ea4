/*
 * Composite that ticks enabled children in order and succeeds as soon as one child succeeds, in
 * this tick or an earlier one. Children that already failed are skipped. If none succeeds and none
 * is running, the node fails.
 */
using pure.database.structure.tree;

namespace pure.behavior
{
    /// <summary>
    /// parallel work ,if any child success, others will been abort
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public abstract class BehaviorTree_ParallelSelector<T1, T2> : BehaviorComposition<T1, T2>
        where T1 : class, IBehaviorInput
        where T2 : class, IBehaviorOutput
    {
        protected override CompositeContext get_context(T1 input)
        {
            return GetContext<DefaultComponentContext>(input);
        }

        protected override void on_start(T1 input, T2 output)
        {
        }

        protected sealed override BehaviorStatus on_update(T1 input, T2 output)
        {
            var context = GetContext<DefaultComponentContext>(input);

            bool hasRunning = false;
            // Example: A fails and B runs, giving Running. If B then succeeds, the node returns
            // Success and marks itself COMPLETE.
            for (int i = 0, n = numChildren; i < n; i++)
            {
                BehaviorTree<T1, T2> bt = GetChildAt(i);
                if (!bt.enabled)
                {
                    continue;
                }
                var bs = bt.GetStatus(input);
                switch (bs)
                {
                    case CompStatus.FAILURE:
                        // already failure
                        continue;
                    // A child left in COMPLETE by an earlier Stop ends the tick with Success
                    // before any later child is updated.
                    case CompStatus.COMPLETE:
                        // already succeeded
                        return BehaviorStatus.Success;
                }

                var result = bt.Update(input, output);
                switch (result)
                {
                    // Children after this one are not updated in this tick.
                    case BehaviorStatus.Success:
                        {
                            bt.Stop(input, output);
                            context.status = CompStatus.COMPLETE;
                            return result;
                        }
                    case BehaviorStatus.Failure:
                        {
                            bt.Stop(input, output);
                            break;
                        }
                    case BehaviorStatus.Running:
                        {
                            hasRunning = true;
                            break;
                        }
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
            // With no enabled children, or with all of them failed, the result is Failure; the
            // context status is not changed on this path.
            return hasRunning ? BehaviorStatus.Running : BehaviorStatus.Failure;
        }
    }
}
