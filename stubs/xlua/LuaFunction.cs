// xLua stand-in: LuaFunction, a C# handle on a Lua function, callable from C#.
using System;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>
    /// This stub has no Cast&lt;T&gt;, SetEnv or Call with return types, all of which xLua's
    /// LuaFunction offers.
    /// </summary>
    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>Calls the function with args, keeping nResults results above the error handler,
        /// whose index it returns; a Lua error is raised as a LuaException.</summary>
        int call(IntPtr L, int nResults, object[] args)
        {
            var translator = luaEnv.translator;
            int errFunc = LuaAPI.pcall_prepare(L, luaEnv.errorFuncRef, luaReference);
            foreach (var a in args) translator.Push(L, a);
            if (LuaAPI.lua_pcall(L, args.Length, nResults, errFunc) != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
            return errFunc;
        }

        void action(params object[] args)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                LuaAPI.lua_settop(L, call(L, 0, args) - 1);
            }
        }

        TResult func<TResult>(params object[] args)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = call(L, 1, args);
                try
                {
                    TResult ret;
                    luaEnv.translator.Get(L, errFunc + 1, out ret);
                    return ret;
                }
                finally
                {
                    LuaAPI.lua_settop(L, errFunc - 1);
                }
            }
        }

        /// <summary>Calls the function; returns all its results (null when there are none).</summary>
        public object[] Call(params object[] args)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int errFunc = call(L, LuaAPI.LUA_MULTRET, args ?? new object[0]);
                object[] ret = luaEnv.translator.popValues(L, errFunc);
                LuaAPI.lua_settop(L, errFunc - 1);
                return ret;
            }
        }

        public void Action() { action(); }
        public void Action<T>(T a) { action(a); }
        public void Action<T1, T2>(T1 a1, T2 a2) { action(a1, a2); }
        public void Action<T1, T2, T3>(T1 a1, T2 a2, T3 a3) { action(a1, a2, a3); }
        public void Action<T1, T2, T3, T4>(T1 a1, T2 a2, T3 a3, T4 a4) { action(a1, a2, a3, a4); }
        public void Action<T1, T2, T3, T4, T5, T6>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6) { action(a1, a2, a3, a4, a5, a6); }

        public TResult Func<TResult>() { return func<TResult>(); }
        public TResult Func<T, TResult>(T a) { return func<TResult>(a); }
        public TResult Func<T1, T2, TResult>(T1 a1, T2 a2) { return func<TResult>(a1, a2); }
        public TResult Func<T1, T2, T3, TResult>(T1 a1, T2 a2, T3 a3) { return func<TResult>(a1, a2, a3); }
        public TResult Func<T1, T2, T3, T4, TResult>(T1 a1, T2 a2, T3 a3, T4 a4) { return func<TResult>(a1, a2, a3, a4); }

        public override string ToString()
        {
            return "function :" + luaReference;
        }
    }
}
