/*
 * Condition that is true when the answer to whether any child condition holds equals the compare
 * flag.
 */
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    // orOperation
    public class CpxCondition_Or : CpxCondition
    {
        public bool compare;

        #region ====== core ======

        protected override bool CheckValidate(ref TransitionContext ctx)
        {
            return result(ref ctx) == compare;
        }

        bool result(ref TransitionContext ctx)
        {
            // With no child array the result is true, while an empty array gives false. Evaluation
            // stops at the first passing child.
            if (children == null)
                return true;

            for (var i = 0; i < children.Length; i++)
                if (children[i].IsValidate(ref ctx))
                    return true;
            return false;
        }
        #endregion
    }
}
