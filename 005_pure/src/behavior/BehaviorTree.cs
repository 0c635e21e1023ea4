/*
 * Base node of the behavior tree. Update starts a node lazily when its stored status is IDLE, then
 * ticks it. Reset, Stop, Pause and Resume walk the subtree. Status and contexts are read from
 * input.workData by hierarchyId, so BehaviorTree itself holds no run state.
 */
using System;
using pure.database.structure.tree;

namespace pure.behavior
{
    public abstract class BehaviorTree<T1, T2> : RuntimeTreeArray<BehaviorTree<T1, T2>> where T1 : class, IBehaviorInput where T2 : class, IBehaviorOutput
    {
        protected abstract void OnStart(T1 input, T2 output);
        protected abstract BehaviorStatus OnUpdate(T1 input, T2 output);

        public BehaviorStatus Update(T1 input, T2 output)
        {
            if (!enabled)
            {
                throw new Exception("no enable node should not call");
            }
            // OnStart must set a status other than IDLE, or it runs again on every Update.
            if (GetStatus(input) == CompStatus.IDLE)
            {
                OnStart(input, output);
            }

            return OnUpdate(input, output);
        }

        public void Pause(T1 input, T2 output)
        {
            OnPause(input, output);
        }
        protected virtual void OnPause(T1 input, T2 output) { }

        public void Resume(T1 input, T2 output)
        {
            OnResume(input, output);
        }

        protected virtual void OnResume(T1 input, T2 output) { }

        /// <summary>
        /// Returns this node and every descendant to IDLE, so the next Update calls OnStart again.
        /// </summary>
        public void Reset(T1 input, T2 output)
        {
            // ReSharper disable once IntroduceOptionalParameters.Global
            input.workData.Reset(hierarchyId);
            for (int i = 0; i < numChildren; i++)
            {
                GetChildAt(i).Reset(input, output);
            }
        }

        /// <summary>
        /// Lets each context clean up but leaves its status, so a finished child still reports
        /// COMPLETE or FAILURE to its parent.
        /// </summary>
        public void Stop(T1 input, T2 output)
        {
            OnStop(input, output);
            input.workData.Stop(hierarchyId);
            for (int i = 0; i < numChildren; i++)
            {
                GetChildAt(i).Stop(input, output);
            }
        }

        protected virtual void OnStop(T1 input, T2 output) { }

        public CompStatus GetStatus(T1 input)
        {
            return input.workData.GetStatus(hierarchyId);
        }

        public TC GetContext<TC>(T1 input) where TC : class, IBTContext, new()
        {
            return input.workData.GetContext<TC>(hierarchyId);
        }
    }
}
