/*
 * Deprecated condition: each check logs a warning and returns true, whatever compare is set to.
 */
using pure.stateMachine.machine;
using pure.utils.debug;

namespace pure.stateMachine.builtin
{
    // 是否已经初始化了
    public class CpxCondition_IsCpxInited : CpxCondition
    {
        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx)
        {
            GlobalLogger.Warn("CpxCondition_IsCpxInited is depreciated");
            return true;
        }
    }
}
