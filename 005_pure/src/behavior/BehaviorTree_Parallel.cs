/*
 * Composite that ticks all enabled children on each update. It succeeds once nothing is running,
 * provided at least one child succeeded. Finished children are recognised by the COMPLETE or
 * FAILURE status left after Stop, so later ticks skip them instead of restarting them.
 */
using pure.database.structure.tree;

namespace pure.behavior
{
    /// <summary>
    /// parallel work
    /// </summary>
    public abstract class BehaviorTree_Parallel<T1, T2> : BehaviorComposition<T1, T2>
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
            // This flag stays true only if no enabled child succeeded or is
            // running.
            bool noneSucceeded = true;
            // Example: A fails, B succeeds and C runs, giving Running. When C later fails, B still
            // reads COMPLETE, so the result is Success.
            for (int i = 0, n = numChildren; i < n; i++)
            {
                BehaviorTree<T1, T2> bt = GetChildAt(i);
                if (!bt.enabled)
                {
                    continue;
                }

                var bs = bt.GetStatus(input);
                if (bs == CompStatus.FAILURE)
                {
                    continue;
                }

                // A child that finished earlier still counts as a success.
                if (bs == CompStatus.COMPLETE)
                {
                    noneSucceeded = false;
                    continue;
                }
                // Update calls OnStart for a child that is still IDLE.
                var result = bt.Update(input, output);
                switch (result)
                {
                    case BehaviorStatus.Success:
                        {
                            bt.Stop(input, output);
                            noneSucceeded = false;
                            break;
                        }
                    case BehaviorStatus.Running:
                        {
                            hasRunning = true;
                            noneSucceeded = false;
                            break;
                        }
                    case BehaviorStatus.Failure:
                        {
                            bt.Stop(input, output);
                            break;
                        }
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }

            BehaviorStatus st;
            // Running keeps the context at RUNING, so the next tick goes straight to on_update.
            if (hasRunning)
            {
                st = BehaviorStatus.Running;
            }
            else if (noneSucceeded)
            {
                // Also reached when there are no enabled children.
                context.status = CompStatus.FAILURE;
                st = BehaviorStatus.Failure;
            }
            else
            {
                context.status = CompStatus.COMPLETE;
                st = BehaviorStatus.Success;
            }
            return st;
        }
    }
}
