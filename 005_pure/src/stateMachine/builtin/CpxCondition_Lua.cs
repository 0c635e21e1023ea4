/*
 * Condition backed by a Lua function, which is loaded by name on the first check and called with
 * the transition context; its boolean result is the condition.
 */
using pure.lua;
using pure.stateMachine.machine;
using XLua;

namespace pure.stateMachine.builtin
{
    public class CpxCondition_Lua : CpxCondition // 不推荐长期使用(内部使用对应方法接口)
    {
        public string lua;

        #region ====== core ======

        private bool _fetch;

        private LuaFunction _call;

        void make_lua()
        {
            if (_fetch)
                return;
            // The flag is set before loading, so a load that yields no function is not retried,
            // and the condition stays false.
            _fetch = true;
            _call = LuaManager.Require<LuaFunction>(lua);
        }
       
        protected override bool CheckValidate(ref TransitionContext ctx)
        {
            make_lua();
            return _call != null && _call.Func<TransitionContext, bool>(ctx);
        }

        #endregion
    }
}
