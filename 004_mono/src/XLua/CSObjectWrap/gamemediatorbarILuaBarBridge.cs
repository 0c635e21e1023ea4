/*
 * An xLua bridge that lets C# code call a Lua table through the game.mediator.bar.ILuaBar
 * interface. Each interface method takes the environment lock, pushes the error handler and the
 * table held by luaReference, and looks up a field with the method's own name. If that field is a
 * function, it is called method-style, with the table as self followed by the C# arguments. If it
 * is not a function, the name is cached in _errorFunc, and later calls to that method return
 * without entering Lua. DisposeSelf hands the cache list back to its pool.
 */
using System;
using System.Collections.Generic;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds one Lua table reference through LuaBase. All seven interface methods repeat one call
    /// pattern and differ only in the name they look up and the arguments they push.
    /// </summary>
    public class gamemediatorbarILuaBarBridge : LuaBase, game.mediator.bar.ILuaBar
    {
        /// <summary>
        /// Names of interface methods whose Lua field was found not to be a function. It stays null
        /// until the first miss and is filled from ListPool. A name is never removed while the
        /// bridge lives, so a Lua function added to the table after a miss is never called.
        /// </summary>
        private System.Collections.Generic.List<string> _errorFunc;

        
        /// <summary>
        /// Factory with the same arguments as the constructor; it returns the bridge typed as
        /// LuaBase.
        /// </summary>
        public static LuaBase __Create(int reference, XLua.LuaEnv luaenv)
        {
            return new gamemediatorbarILuaBarBridge(reference, luaenv);
        }
        
        public gamemediatorbarILuaBarBridge(int reference, XLua.LuaEnv luaenv) : base(reference, luaenv)
        {
        }
        
        /// <summary>
        /// Sends bar and phase to the Lua setPhase function.
        /// </summary>
        void game.mediator.bar.ILuaBar.setPhase(game.ui.UIRendererBase bar, int phase)
        {
            // Every read or write of _errorFunc and every Lua stack operation happens under this
            // lock, so concurrent calls cannot interleave their pushes on the shared state L.
            lock (base.luaEnv.luaEnvLock)
            {
                // A cached miss short-circuits here, before anything is pushed, so the call costs
                // only a linear Contains scan.
                if (_errorFunc != null && _errorFunc.Contains("setPhase"))
                {
                    return;
                }
                RealStatePtr L = luaEnv.L;
                // The handler is pushed first. errFunc - 1 is the stack top from before this call,
                // and every exit path below returns the stack to that level.
                int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                // The translator is needed only to push the bar object. Dispose never fetches it
                // because it passes no object.
                WrapPusher translator = luaEnv.translator as WrapPusher;
    LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "setPhase");
                
                // Replaces the key with table[key]. A nonzero status means the lookup itself
                // raised a Lua error, and that error is turned into a C# exception.
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                
                // A nil result, for example when the table has no setPhase field, falls into this
                // branch. Any other non-function value does too.
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    // Pops the handler, the table and the looked-up value together, because
                    // nothing is called.
                    LuaAPI.lua_settop(L,errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = pure.utils.memory.ListPool<string>.Get();
                    }
                    _errorFunc.Add("setPhase");
                    return;
                }
                // The stack is [handler][table][func]. Copying the table gives
                // [handler][table][func][table], and removing index -3 leaves
                // [handler][func][table]. The table therefore sits in the self slot right after
                // the function.
                LuaAPI.lua_pushvalue(L, -2);
				LuaAPI.lua_remove(L, -3);
                translator.Push(L, bar);
                LuaAPI.xlua_pushinteger(L, phase);
                
                // The argument count is 3: self, bar and phase. Lua results are discarded, and
                // errFunc lets the handler process a runtime error before the exception is thrown.
                if (LuaAPI.lua_pcall(L, 3, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1); 
                }
                // Clears the handler on the normal path, leaving the stack as it was before the
                // call.
                LuaAPI.lua_settop(L,errFunc - 1);
            }
        }

        /// <summary>
        /// Same pattern as setPhase with no extra argument, so pcall receives 2 arguments: self and
        /// bar.
        /// </summary>
        void game.mediator.bar.ILuaBar.onInit(game.ui.UIRendererBase bar)
        {
            lock (base.luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("onInit"))
                {
                    return;
                }
                RealStatePtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                WrapPusher translator = luaEnv.translator as WrapPusher;
    LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "onInit");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L,errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = pure.utils.memory.ListPool<string>.Get();
                    }
                    _errorFunc.Add("onInit");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
				LuaAPI.lua_remove(L, -3);
                translator.Push(L, bar);
                
                // The count of 2 is the table as self plus bar.
                if (LuaAPI.lua_pcall(L, 2, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1); 
                }
                LuaAPI.lua_settop(L,errFunc - 1);
            }
        }

        /// <summary>
        /// Forwards loading progress. Each float is widened and pushed as a Lua number.
        /// </summary>
        void game.mediator.bar.ILuaBar.onUpdate(game.ui.UIRendererBase bar, float loaded, float total, float speed)
        {
            lock (base.luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("onUpdate"))
                {
                    return;
                }
                RealStatePtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                WrapPusher translator = luaEnv.translator as WrapPusher;
    LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "onUpdate");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L,errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = pure.utils.memory.ListPool<string>.Get();
                    }
                    _errorFunc.Add("onUpdate");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
				LuaAPI.lua_remove(L, -3);
                translator.Push(L, bar);
                LuaAPI.lua_pushnumber(L, loaded);
                LuaAPI.lua_pushnumber(L, total);
                LuaAPI.lua_pushnumber(L, speed);
                
                // Five arguments are passed: self, bar, loaded, total and speed. The count must
                // change if any push above is added or removed.
                if (LuaAPI.lua_pcall(L, 5, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1); 
                }
                LuaAPI.lua_settop(L,errFunc - 1);
            }
        }

        /// <summary>
        /// Like setPhase, but the integer is pushed as an error code for the Lua onErrorCode
        /// function.
        /// </summary>
        void game.mediator.bar.ILuaBar.onErrorCode(game.ui.UIRendererBase bar, int errCode)
        {
            lock (base.luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("onErrorCode"))
                {
                    return;
                }
                RealStatePtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                WrapPusher translator = luaEnv.translator as WrapPusher;
    LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "onErrorCode");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L,errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = pure.utils.memory.ListPool<string>.Get();
                    }
                    _errorFunc.Add("onErrorCode");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
				LuaAPI.lua_remove(L, -3);
                translator.Push(L, bar);
                LuaAPI.xlua_pushinteger(L, errCode);
                
                // The count of 3 is self, bar and errCode.
                if (LuaAPI.lua_pcall(L, 3, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1); 
                }
                LuaAPI.lua_settop(L,errFunc - 1);
            }
        }

        /// <summary>
        /// The errCode parameter here is a string, pushed with lua_pushstring rather than as an
        /// integer.
        /// </summary>
        void game.mediator.bar.ILuaBar.onError(game.ui.UIRendererBase bar, string errCode)
        {
            lock (base.luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("onError"))
                {
                    return;
                }
                RealStatePtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                WrapPusher translator = luaEnv.translator as WrapPusher;
    LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "onError");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L,errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = pure.utils.memory.ListPool<string>.Get();
                    }
                    _errorFunc.Add("onError");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
				LuaAPI.lua_remove(L, -3);
                translator.Push(L, bar);
                LuaAPI.lua_pushstring(L, errCode);
                
                // The count of 3 is self, bar and the error string.
                if (LuaAPI.lua_pcall(L, 3, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1); 
                }
                LuaAPI.lua_settop(L,errFunc - 1);
            }
        }

        /// <summary>
        /// Forwards only bar, matching onInit's layout.
        /// </summary>
        void game.mediator.bar.ILuaBar.onDestroy(game.ui.UIRendererBase bar)
        {
            lock (base.luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("onDestroy"))
                {
                    return;
                }
                RealStatePtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                WrapPusher translator = luaEnv.translator as WrapPusher;
    LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "onDestroy");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L,errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = pure.utils.memory.ListPool<string>.Get();
                    }
                    _errorFunc.Add("onDestroy");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
				LuaAPI.lua_remove(L, -3);
                translator.Push(L, bar);
                
                if (LuaAPI.lua_pcall(L, 2, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1); 
                }
                LuaAPI.lua_settop(L,errFunc - 1);
            }
        }

        /// <summary>
        /// Calls the Lua Dispose function with the table as its only argument. It does not release
        /// the bridge's own Lua reference or the _errorFunc list; DisposeSelf does the list.
        /// </summary>
        void game.mediator.bar.ILuaBar.Dispose()
        {
            lock (base.luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("Dispose"))
                {
                    return;
                }
                RealStatePtr L = luaEnv.L;
                int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
    // This method pushes no C# object, so the translator lookup used by the others is absent.
    LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "Dispose");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L,errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = pure.utils.memory.ListPool<string>.Get();
                    }
                    // After this miss, later interface Dispose calls do nothing for this bridge.
                    _errorFunc.Add("Dispose");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
				LuaAPI.lua_remove(L, -3);
                
                // The count of 1 covers only the self table left at the top by the reordering
                // above.
                if (LuaAPI.lua_pcall(L, 1, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1); 
                }
                LuaAPI.lua_settop(L,errFunc - 1);
            }
        }

        /// <summary>
        /// Returns the miss cache to ListPool and clears the field. A miss recorded after this
        /// takes a fresh list from the pool instead of reusing the released one.
        /// </summary>
        protected override void DisposeSelf() {
            if (_errorFunc != null) {
                pure.utils.memory.ListPool<string>.Release(_errorFunc);
            }
            _errorFunc = null;
        }
    }
}
