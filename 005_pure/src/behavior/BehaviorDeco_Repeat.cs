/*
 * Decorator that runs all its children in order, one pass per loop, and repeats the pass a number
 * of times chosen on start. Loop count, progress and the pause flag live in a per-input context.
 * While paused, updates only report Running, and Quick mode ends the node on its first update.
 */
using System;
using pure.database.structure.tree;

namespace pure.behavior
{
    /// <summary>
    /// repeat the children 'count' plus a random amount in [min, max) times; a total of zero or less repeats practically forever.
    /// helper for behavior tree
    /// </summary>
    public abstract class BehaviorDeco_Repeat<T1, T2> : BehaviorTreeGroup<T1, T2>
        where T1 : class, IBehaviorInput where T2 : class, IBehaviorOutput
    {
        class Context : BTContext
        {
            // ReSharper disable once InconsistentNaming
            internal int maxLoops;
            // ReSharper disable once InconsistentNaming
            internal int currentLoops;
            // ReSharper disable once InconsistentNaming
            internal bool isPause;
            // ReSharper disable once InconsistentNaming
            internal Random randome = new Random();
        }

        public int count;
        public int min;
        public int max;

        #region custom

        // ReSharper disable once InconsistentNaming
        protected abstract Random GetRandom(T1 input);

        #endregion

        protected override void OnStart(T1 input, T2 output)
        {
            var context = GetContext<Context>(input);
            // Random.Next(min, max) returns a value from min up to max minus one and throws if min
            // is greater than max. Example: count 3, min 0, max 2 gives 3 or 4 loops.
            var loop = count + context.randome.Next(min, max);
            context.maxLoops = loop <= 0 ? 2147482647 : loop;
            context.currentLoops = 0;
            context.isPause = false;
            context.status = CompStatus.RUNING;
        }

        protected override void OnPause(T1 input, T2 output)
        {
            base.OnPause(input, output);
            GetContext<Context>(input).isPause = true;
        }

        protected override void OnResume(T1 input, T2 output)
        {
            base.OnResume(input, output);
            GetContext<Context>(input).isPause = false;
        }

        protected override BehaviorStatus OnUpdate(T1 input, T2 output)
        {
            var context = GetContext<Context>(input);
            if (context.isPause)
            {
                return BehaviorStatus.Running;
            }
            if (context.status == CompStatus.RUNING)
            {
                // A running child ends the tick here. The next tick resumes from the first child,
                // so children that already finished are updated again.
                for (int i = 0; i < numChildren; i++)
                {
                    var bt = GetChildAt(i);
                    if (bt.Update(input, output) == BehaviorStatus.Running)
                    {
                        return BehaviorStatus.Running;
                    }
                    // Stop keeps the child's finished status, so the child is not started again
                    // until the reset below.
                    bt.Stop(input, output);
                }

                // Once all children finish, the pass counts as one loop. The children are then
                // reset so that their next Update calls OnStart again.
                context.currentLoops ++;
                if (context.currentLoops < context.maxLoops)
                {
                    for (int i = 0; i < numChildren; i++)
                    {
                        GetChildAt(i).Reset(input, output);
                    }
                }
                else
                {
                    context.status = CompStatus.COMPLETE;
                }
            }

            // Quick mode completes no matter how many loops have run.
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            return context.status != CompStatus.COMPLETE ?
                BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}
