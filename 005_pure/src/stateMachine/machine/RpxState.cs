/*
 * Base for runtime states bound to a CpxState definition. UpdateTransition tries the state's own
 * transitions whose check mode matches, in order, then the machine's any-state transitions, and
 * stops at the first switch the machine accepts.
 */
using System;
using pure.utils.debug;

namespace pure.stateMachine.machine
{
    public abstract class RpxState : RpxCore
    {
        public CpxState source { get; private set; }

        public CpxTransition[] transitions => source?.transitions;

        internal RpxState SetSource(CpxState value)
        {
            source = value;
            return this;
        }

        public override void Enter()
        {
        }

        protected virtual bool UpdateTransition(double now, CpxTransition.CheckMode mode)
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
                for (int i = 0, count = transitions.Length; i < count; i++)
                {
                    CpxTransition trans = transitions[i];
                    ctx.transtion = trans;
                    // checkMode is a bit set; a transition is considered if any of its bits is in
                    // mode.
                    if ((mode & trans.checkMode) == 0)
                        continue;
                    if (trans.IsValidate(ref ctx))
                    {
                        // A refused switch, for example one blocked by priority, moves on to the
                        // next transition instead of stopping.
                        if (machine.ChangeState(trans.destiny, trans))
                            return true;
                    }
                }
                RpxState_Any any = machine?.anyState;
                // Keeps the any-state from recursing into itself.
                if (any != null && any != this)
                {
                    bool change = any.UpdateTransition(now, mode);
                    if (change)
                        return true;
                }
                return false;
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
                // Errors count as a change, so callers skip the rest of this update.
                return true;
            }
        }

        public override void Exit()
        {
            source = null;
            base.Exit();
        }

        protected CpxTransition GetTransitionAt(int index)
        {
            if (transitions == null)
                return null;
            var count = transitions.Length;
            if (index < 0 || index >= count)
                return null;
            return transitions[index];
        }

        internal virtual int priority
        {
            // A state without a definition ranks -1000.
            get { return source != null ? source.priority : -1000; }
        }

        internal string stateName
        {
            get { return source != null ? source.stateName : string.Empty; }
        }

        protected virtual double currentTime
        {
            get { return entity.time.time; }
        }
    }
}
