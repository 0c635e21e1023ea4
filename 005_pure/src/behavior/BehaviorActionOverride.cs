/*
 * Adapts the behavior tree's lifecycle hooks to narrower input and output types. Each sealed
 * override of a T1/T2 hook casts its arguments with `as` and forwards them to the matching T3/T4
 * overload, so subclasses only implement the typed versions. Start and update must be written,
 * while pause, resume and stop default to doing nothing.
 */
using pure.behavior;

namespace pure.behavior
{
    public abstract class BehaviorActionOverride<T1, T2, T3, T4> : BehaviorTree<T1, T2>
        where T1 : class, IBehaviorInput
        where T2 : class, IBehaviorOutput
        where T3 : class, T1
        where T4 : class, T2
    {
        protected sealed override void OnStart(T1 input, T2 output)
        {
            // `as` yields null instead of throwing when the runtime object is not a T3 or T4, so
            // the typed overloads may receive null arguments.
            OnStart(input as T3, output as T4);
        }

        protected sealed override BehaviorStatus OnUpdate(T1 input, T2 output)
        {
            return OnUpdate(input as T3, output as T4);
        }

        protected sealed override void OnPause(T1 input, T2 output)
        {
            OnPause(input as T3, output as T4);
        }

        protected virtual void OnPause(T3 input, T4 output)
        {
        }

        protected sealed override void OnResume(T1 input, T2 output)
        {
            OnResume(input as T3, output as T4);
        }

        protected virtual void OnResume(T3 input, T4 output)
        {
        }

        protected sealed override void OnStop(T1 input, T2 output)
        {
            OnStop(input as T3, output as T4);
        }

        protected virtual void OnStop(T3 input, T4 output)
        {
        }

        protected abstract void OnStart(T3 input, T4 output);
        protected abstract BehaviorStatus OnUpdate(T3 input, T4 output);
    }
}
