/*
 * Leaf that succeeds once a delay has passed. The delay is duration plus a value interpolated
 * across durationRange by GetRandom. Elapsed time is added up in a per-input context using
 * durationScaleType, and Quick mode or a zero delay completes at once.
 */
using pure.database.structure.tree;
using pure.utils.timeScale;
using UnityEngine;

namespace pure.behavior
{
    /// <summary>
    /// after wait a time , return success , otherwise running
    /// helper for behavior tree
    /// </summary>
    public abstract class BehaviorDeco_Wait<T1, T2> : BehaviorTree<T1, T2> where T1 : class, IBehaviorInput where T2 : class, IBehaviorOutput
    {
        // ReSharper disable once InconsistentNaming
        public float duration;
        // ReSharper disable once InconsistentNaming
        public Vector2 durationRange;
        // ReSharper disable once InconsistentNaming
        public TimeScaleType durationScaleType;

        // ReSharper disable once InconsistentNaming
        protected abstract float GetRandom(T1 input);
        // ReSharper disable once InconsistentNaming
        class Context : BTContext
        {
            internal double startTime, passTime, due;

            protected override void Clean()
            {
                base.Clean();
                startTime = 0;
                passTime = 0;
                due = 0;
            }
        }

        protected override void OnStart(T1 input, T2 output)
        {
            var context = GetContext<Context>(input);
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
                return;
            }

            // Mathf.Lerp clamps its third argument to 0..1. Example: duration 1, range (0.5, 1.5)
            // and random 0.5 give due 2.
            context.due = duration + Mathf.Lerp(durationRange.x, durationRange.y, GetRandom(input));
            // Only an exact zero skips waiting; a negative due completes on the first update, when
            // passTime is compared with it.
            if (context.due.Equals(0))
            {
                context.status = CompStatus.COMPLETE;
                return;
            }

            context.status = CompStatus.RUNING;
            context.startTime = input.now;
            context.passTime = 0;
        }

        protected override BehaviorStatus OnUpdate(T1 input, T2 output)
        {
            var context = GetContext<Context>(input);
            // startTime and passTime are passed by ref so CalcTime keeps its running total in the
            // context between ticks.
            input.GetTimeScale().CalcTime(input.now, durationScaleType, ref context.startTime, ref context.passTime);
            if (context.passTime > context.due)
            {
                context.status = CompStatus.COMPLETE;
            }
            return context.status != CompStatus.COMPLETE ? BehaviorStatus.Running : BehaviorStatus.Success;
        }

        // ReSharper disable once InconsistentNaming
        protected void SetStatus(T1 input, CompStatus st)
        {
            // Lets subclasses force the status; setting COMPLETE makes the next update return
            // Success before the delay ends.
            var context = GetContext<Context>(input);
            context.status = st;
        }
    }
}
