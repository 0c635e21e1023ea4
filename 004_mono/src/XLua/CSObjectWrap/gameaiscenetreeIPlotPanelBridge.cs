/*
 * Forwards game.ai.scenetree.IPlotPanel calls to same-named functions on a Lua table, each called
 * as table:name(...). Each call runs under the environment lock as a protected call that keeps no
 * results. Names that do not resolve to functions go into _errorFunc, so later calls return at
 * once; DisposeSelf hands that list back to its pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pure.utils.memory;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class gameaiscenetreeIPlotPanelBridge : LuaBase, game.ai.scenetree.IPlotPanel
    {
        /// <summary>
        /// Holds at most show and hide, taken from ListPool on the first miss.
        /// </summary>
        private List<string> _errorFunc;
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new gameaiscenetreeIPlotPanelBridge(reference, luaenv);
        }
        
        public gameaiscenetreeIPlotPanelBridge(int reference, LuaEnv luaenv) : base(reference, luaenv) {}
        
        /// <summary>
        /// Calls table:show(plotId, canQuick, canProcess). The four arguments to lua_pcall are self
        /// plus the three values, and no results are kept, so the final settop only removes the
        /// handler.
        /// </summary>
        void game.ai.scenetree.IPlotPanel.show(int plotId, bool canQuick, bool canProcess) 
        {
            lock (luaEnv.luaEnvLock)
            {
            if (_errorFunc != null && _errorFunc.Contains("show")) { return; }
            var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "show");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    { luaEnv.ThrowExceptionFromError(errFunc - 1); }
                if(!LuaAPI.lua_isfunction(L, -1))
                {
                    // A non-function show is remembered; from then on show does nothing until
                    // disposal.
                    LuaAPI.lua_settop(L, errFunc - 1);if (_errorFunc == null) { _errorFunc = ListPool<string>.Get(); }
                _errorFunc.Add("show"); return;
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                
            LuaAPI.xlua_pushinteger(L, plotId);
            LuaAPI.lua_pushboolean(L, canQuick);
            LuaAPI.lua_pushboolean(L, canProcess);
            
            if (LuaAPI.lua_pcall(L, 4, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Same call pattern as show, with self as the only argument.
        /// </summary>
        void game.ai.scenetree.IPlotPanel.hide() 
        {
            lock (luaEnv.luaEnvLock)
            {
            if (_errorFunc != null && _errorFunc.Contains("hide")) { return; }
            var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "hide");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    { luaEnv.ThrowExceptionFromError(errFunc - 1); }
                if(!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);if (_errorFunc == null) { _errorFunc = ListPool<string>.Get(); }
                _errorFunc.Add("hide"); return;
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                
            
            
            // One argument, the table as self, and zero results.
            if (LuaAPI.lua_pcall(L, 1, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Releases the pooled miss list, if any, and nulls it so a repeated call does nothing.
        /// </summary>
        protected override void DisposeSelf() { 
            if (_errorFunc != null) { ListPool<string>.Release(_errorFunc); } 
            _errorFunc = null; 
            }
    }
}
