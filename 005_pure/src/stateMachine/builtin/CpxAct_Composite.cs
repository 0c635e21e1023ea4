/*
 * Base for composite actions. On start it sets up the derived class's context and marks it
 * running; each update it delegates to the derived on_update and then reshapes the result by
 * returnMode. Derived classes supply the context, the start step and the update step.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    public abstract class CpxAct_Composite : CpxAction
    {
        public int maxLoops;
        public CompositionReturnMode returnMode;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            // The status is set after on_start, so any status that on_start writes is overwritten
            // with running.
            var ctx = get_context(input);
            on_start(input, output);
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return adjust_status(on_update(input, output));
        }

        /// <summary>
        /// Running always passes through. With an Always mode, both Success and Failure become that
        /// fixed result; for example, AlwaysReturnSuccess turns Failure into Success.
        /// </summary>
        BehaviorStatus adjust_status(BehaviorStatus st)
        {
            switch (returnMode)
            {
                case CompositionReturnMode.Nature: return st;
                case CompositionReturnMode.AlwaysReturnSuccess: return st == BehaviorStatus.Running ? BehaviorStatus.Running : BehaviorStatus.Success;
                case CompositionReturnMode.AlwaysReturnFailure: return st == BehaviorStatus.Running ? BehaviorStatus.Running : BehaviorStatus.Failure;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected abstract RpxContext get_context(CpxInput input);
        protected abstract void on_start(CpxInput input, CpxOutput output);
        protected abstract BehaviorStatus on_update(CpxInput input, CpxOutput output);

        /// <summary>
        /// Shared context for composites that walk their children in order; Clean puts the position
        /// back to the first child.
        /// </summary>
        public sealed class RpxIndexComposite : RpxContext
        {
            internal int index;

            protected override void Clean()
            {
                index = 0;
            }
        }

    }

}
