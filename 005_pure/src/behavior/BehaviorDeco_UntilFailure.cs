using System;
using pure.database.structure.tree;

namespace pure.behavior
{
    /// <summary>
    /// Keep repeating the child task UNTIL the child tasks fails.<br/>
    /// In case the child task fails, this task succeeds.<br/>
    /// Abort will cause the child task to abort.
    /// </summary>
    public abstract class BehaviorDeco_UntilFailure<T1, T2> : BehaviorTree<T1, T2> where T1 : class, IBehaviorInput where T2 : class, IBehaviorOutput
    {
        protected override void OnStart(T1 input, T2 output)
        {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        /// <summary>
        /// Requires exactly one child; checked on every update.
        /// </summary>
        protected override BehaviorStatus OnUpdate(T1 input, T2 output)
        {
            if (numChildren != 1)
            {
                throw new ArgumentException("count child != 1");
            }
            var contextSelf = GetContext<DefaultContext>(input);

            var child = GetChildAt(0);
            var status = GetChildAt(0).Update(input, output);
            switch (status)
            {
                // A failing child ends the loop and is reported as Success.
                case BehaviorStatus.Failure:
                    {
                        contextSelf.status = CompStatus.COMPLETE;
                        child.Stop(input, output);

                        return BehaviorStatus.Success;
                    }
                case BehaviorStatus.Running:
                    {
                        // do nothing
                        return status;
                    }
                // Success restarts the child from idle; this node keeps Running, so it may loop
                // forever.
                case BehaviorStatus.Success:
                    {
                        // reset child and born a new life
                        child.Reset(input, output);
                        return BehaviorStatus.Running;
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }
    }
}
