/*
 * Condition whose check returns true whatever the transition context holds.
 */
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    public class CpxCondition_Any : CpxCondition
    {
        protected override bool CheckValidate(ref TransitionContext ctx)
        {
            return true;
        } 
    }
}
