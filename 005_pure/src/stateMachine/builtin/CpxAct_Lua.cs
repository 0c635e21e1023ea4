/*
 * Runs a state through a Lua object. On start it creates an instance through the script's new
 * function and calls its onEnter with the context and the blackboard's temporary data. Each update
 * then passes the current time to onUpdate.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    public class CpxAct_Lua : CpxAction // 不推荐长期使用(内部使用对应方法接口)
    {
        public string lua;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxLuaContext>(input).Set(this,input);
            var data = input.blackboard.Get<object>(CpxState.TEMP_DATA);
            LuaManager.TryCreateInstance(lua, out ctx.action, "new");
            ctx.action.onEnter(ctx,data);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxLuaContext>(input);
            ctx.action.onUpdate(ctx,input.now);
            // The result is read from the context's status, and that same context is the one
            // handed to onEnter and onUpdate.
            return ctx.status.Get();
        }
    }
}
