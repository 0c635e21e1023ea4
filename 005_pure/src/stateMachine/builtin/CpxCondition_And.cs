/*
 * Condition that is true when the answer to whether all child conditions hold equals the compare
 * flag.
 */
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    // and operator
    public class CpxCondition_And : CpxCondition
    {
        public bool compare;

        #region ====== core ======

        protected override bool CheckValidate(ref TransitionContext ctx)
        {
            return result(ref ctx) == compare;
        }

        bool result(ref TransitionContext ctx)
        {
            // With no child array the result is false, while an empty array gives true. Evaluation
            // stops at the first failing child.
            if (children == null)
                return false;

            for (var i = 0; i < children.Length; i++)
                if (!children[i].IsValidate(ref ctx))
                    return false;

            return true;
        }

        #endregion
    }
}
