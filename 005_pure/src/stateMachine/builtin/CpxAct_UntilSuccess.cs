/*
 * Turns each status of the child behaviour into a loop decision: Running stays Running, Success
 * ends the loop with Done, and Failure gives Reset.
 */
using System;
using pure.behavior;

namespace pure.stateMachine.builtin
{
    public class CpxAct_UntilSuccess : CpxAct_Until
    {
        protected override UntilStatus Check(BehaviorStatus ctx)
        {
            switch (ctx)
            {
                case BehaviorStatus.Running:
                    return UntilStatus.Running;
                case BehaviorStatus.Success:
                    return UntilStatus.Done;
                case BehaviorStatus.Failure:
                    return UntilStatus.Reset;
                default:
                    // Any value outside the three known statuses throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
