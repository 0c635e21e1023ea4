/*
 * Base for composite behavior nodes that can delay their own start. OnStart either starts at once
 * or records the start time and enters WAIT. While waiting, OnUpdate adds up scaled time and
 * returns Running until the delay has passed, then calls on_start and on_update. Subclasses supply
 * the per-input context through get_context, and returnMode rewrites the final result of
 * on_update.
 */
using pure.database.structure.tree;
using pure.utils.timeScale;

namespace pure.behavior
{
    /// <summary>
    /// composition node for behavior tree
    /// </summary>
    public abstract class BehaviorComposition<T1, T2> : BehaviorTreeGroup<T1, T2>
        where T1 : class, IBehaviorInput
        where T2 : class, IBehaviorOutput
    {
        /// <summary>
        /// delay before this composition starts, measured with 'timeScaleType';
        /// below 0.0001 this node will start immediately
        /// </summary>
        public float time;
        public TimeScaleType timeScaleType;
        public CompositionReturnMode returnMode;

        // ReSharper disable once MemberCanBePrivate.Global
        protected abstract CompositeContext get_context(T1 input);

        protected abstract void on_start(T1 input, T2 output);

        protected abstract BehaviorStatus on_update(T1 input, T2 output);

        protected sealed override void OnStart(T1 input, T2 output)
        {
            // State is kept in the input's work data, not on the node, so each input has its own
            // delay and status.
            var context = get_context(input);

            // With time 0 the node starts now; with time 0.5 it records input.now and waits.
            if (time < 0.0001f)
            {
                on_start(input, output);
                context.status = CompStatus.RUNING;
            }
            else
            {
                context.previous = input.now;
                context.status = CompStatus.WAIT;
            }
        }

        protected sealed override BehaviorStatus OnUpdate(T1 input, T2 output)
        {
            var context = get_context(input);
            if (context.status == CompStatus.WAIT)
            {
                // CalcTime receives previous and passTime by ref, so elapsed time builds up in the
                // context across ticks. If the total passes time in this tick, on_start and
                // on_update both run in the same tick.
                input.GetTimeScale().CalcTime(input.now, timeScaleType, ref context.previous, ref context.passTime);
                if (context.passTime > time)
                {
                    on_start(input, output);
                    context.status = CompStatus.RUNING;
                }
            }
            return context.status != CompStatus.WAIT ? AdjustStatus(on_update(input, output)) : BehaviorStatus.Running;
        }

        /// <summary>
        /// Example: in AlwaysReturnFailure, a child result of Success becomes Failure, while
        /// Running passes through unchanged.
        /// </summary>
        private BehaviorStatus AdjustStatus(BehaviorStatus st)
        {
            switch (returnMode)
            {
                case CompositionReturnMode.Nature:
                    return st;
                case CompositionReturnMode.AlwaysReturnSuccess:
                    return st == BehaviorStatus.Running ? BehaviorStatus.Running : BehaviorStatus.Success;
                case CompositionReturnMode.AlwaysReturnFailure:
                    return st == BehaviorStatus.Running ? BehaviorStatus.Running : BehaviorStatus.Failure;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        protected sealed class DefaultComponentContext : CompositeContext
        {
        }

        protected sealed class IndexComponentContext : CompositeContext
        {
            // ReSharper disable once NotAccessedField.Global
            // ReSharper disable once InconsistentNaming
            // ReSharper disable once FieldCanBeMadeReadOnly.Local
            internal int index;

            /// <summary>
            /// Also clears index, so a reset sequence begins again at its first child.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                index = 0;
            }
        }

        protected abstract class CompositeContext : BTContext
        {
            // ReSharper disable once InconsistentNaming
            internal double previous;
            internal double passTime;

            protected override void Clean()
            {
                previous = 0;
                passTime = 0;
            }
        }
    }
}
