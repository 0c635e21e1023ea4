/*
 * Base for host-task actions that can call optional Lua hooks, named by luaFile with luaEnter or
 * luaExit, passing the task's type as an int. The function found by the lookup is stored on the
 * subclass's context. When that context is cleaned, the stored function is called with -1,
 * disposed and cleared.
 */
using XLua;
using pure.lua;
using pure.stateMachine.machine;
using game.ai.machine.action.htask;

namespace game.ai.machine.action.htask
{
    public abstract class HostAct_TaskCore : CpxAction
    {
        public string luaFile;
        public string luaEnter;
        public string luaExit;

        protected void CallLuaEnter(TaskContext ctx, HostTask task)
        {
            // The hook runs only when the lookup succeeds and yields a non-null function;
            // otherwise nothing is called.
            if (LuaManager.TryGetValue(luaFile, luaEnter, out ctx.lua) && ctx.lua != null) 
                ctx.lua.Action((int)task.type);
        }

        protected void CallLuaExit(TaskContext ctx, HostTask task)
        {
            if (LuaManager.TryGetValue(luaFile, luaExit, out ctx.lua) && ctx.lua != null) 
                ctx.lua.Action((int)task.type);
        }

        protected abstract class TaskContext : RpxContext
        {
            internal LuaFunction lua;

            protected abstract void on_clean();
            /// <summary>
            /// Sealed, so subclasses cannot override the Lua cleanup; their own reset logic goes in
            /// on_clean.
            /// </summary>
            protected sealed override void Clean()
            {
                if (lua != null)
                {
                    lua.Action(-1);
                    lua.Dispose();
                    lua = null;
                }
            }
        }
    }
}
