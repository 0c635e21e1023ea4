/*
 * Runtime for a machine's any-state, whose transitions apply whatever state is current. It does
 * nothing on update; other states call its UpdateTransition after their own. Think picks a
 * fallback target when the machine changes state with no destination.
 */
using System;
using pure.utils.debug;

namespace pure.stateMachine.machine
{
    internal sealed class RpxState_Any : RpxState
    {
        public override void UpdateNow(double now)
        {
        }

        /// <summary>
        /// Returns the destination of the first transition valid now, ignoring check modes and
        /// one-way locks; it needs transitions to be set.
        /// </summary>
        internal CpxState Think(double now)
        {
            var ctx = new TransitionContext()
            {
                now = now,
                control = controller,
                machine = machine,
                entity = entity,
                state = this
            };
            for (int i = 0; i < transitions.Length; i++)
            {
                var trans = GetTransitionAt(i);
                ctx.transtion = trans;
                if (trans != null && trans.IsValidate(ref ctx))
                    return trans.destiny;
            }
            return null;
        }

        protected override bool UpdateTransition(double now, CpxTransition.CheckMode mode)
        {
            try
            {
                if (transitions == null)
                    return false;
                var ctx = new TransitionContext()
                {
                    now = now,
                    control = controller,
                    machine = machine,
                    entity = entity,
                    state = this
                };
                var ss = machine.currentState?.source;
                for (int i = 0, count = transitions.Length; i < count; i++)
                {
                    CpxTransition trans = transitions[i];
                    if ((mode & trans.checkMode) == 0)
                        continue;

                    // A one-way locked transition is skipped when its destination can reach the
                    // current state's definition.
                    if (trans.onewayLock && trans.destiny.CanReach(ss))
                        continue;
                    ctx.transtion = trans;
                    if (!trans.IsValidate(ref ctx))
                        continue;
                    // Refused switches move on to the next transition.
                    if (!machine.ChangeState(trans.destiny, trans))
                        continue;
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
                return true;
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Returns itself to the pool after clearing references.
            RpxPool<RpxState_Any>.Release(this);
        }
    }
}
