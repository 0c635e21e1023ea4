/*
 * Exposes one Lua table as both game.ai.scenetree.IPlotSpeakPanel and IPlotPanel, forwarding talk,
 * getPanel, show and hide to same-named Lua functions called with the table as self. All four
 * methods share one _errorFunc list, so a name found not to be a function is skipped by later
 * calls whichever interface it belongs to. Each call holds the environment lock, installs the
 * error handler, and resets the stack to its height before the call on both the success path and
 * the missing-function path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pure.utils.memory;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class gameaiscenetreeIPlotSpeakPanelBridge : LuaBase, game.ai.scenetree.IPlotSpeakPanel, game.ai.scenetree.IPlotPanel
    {
        /// <summary>
        /// Taken from ListPool on the first missing function, and holds at most the four method
        /// names. It must be released in DisposeSelf.
        /// </summary>
        private List<string> _errorFunc;
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new gameaiscenetreeIPlotSpeakPanelBridge(reference, luaenv);
        }
        
        public gameaiscenetreeIPlotSpeakPanelBridge(int reference, LuaEnv luaenv) : base(reference, luaenv) {}
        
        /// <summary>
        /// Calls table:talk(tb) and keeps no result; returns at once if talk was already found
        /// missing.
        /// </summary>
        void game.ai.scenetree.IPlotSpeakPanel.talk(XLua.LuaTable tb) 
        {
            lock (luaEnv.luaEnvLock)
            {
            if (_errorFunc != null && _errorFunc.Contains("talk")) { return; }
            var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            // The translator is needed only here, to push the LuaTable argument.
            var translator = luaEnv.translator as WrapPusher;
            LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "talk");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    { luaEnv.ThrowExceptionFromError(errFunc - 1); }
                if(!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);if (_errorFunc == null) { _errorFunc = ListPool<string>.Get(); }
                _errorFunc.Add("talk"); return;
                }
                // Reorders the stack to handler, function, self, so the table becomes the first
                // argument.
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                
            // Passes tb as a LuaBase to the translator's Push, so Lua receives it as the second
            // argument.
            translator.Push(L, (LuaBase)tb);
            
            
            // Two arguments, self and the pushed table, with zero results.
            if (LuaAPI.lua_pcall(L, 2, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Calls table:getPanel() and returns its single result as a string, or null without
        /// calling Lua once the name is recorded as missing.
        /// </summary>
        string game.ai.scenetree.IPlotSpeakPanel.getPanel() 
        {
            lock (luaEnv.luaEnvLock)
            {
            if (_errorFunc != null && _errorFunc.Contains("getPanel")) { return default(string); }
            var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "getPanel");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    { luaEnv.ThrowExceptionFromError(errFunc - 1); }
                if(!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);if (_errorFunc == null) { _errorFunc = ListPool<string>.Get(); }
                _errorFunc.Add("getPanel"); return default(string);
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                
            
            
            if (LuaAPI.lua_pcall(L, 1, 1, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The result replaced the function at errFunc + 1; it is read before lua_settop
                // drops it along with the handler.
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same stack sequence as the IPlotPanel bridge's show, but it checks and fills this
        /// class's shared miss list.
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
                    LuaAPI.lua_settop(L, errFunc - 1);if (_errorFunc == null) { _errorFunc = ListPool<string>.Get(); }
                _errorFunc.Add("show"); return;
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                
            // plotId, canQuick and canProcess follow self, giving the four arguments below.
            LuaAPI.xlua_pushinteger(L, plotId);
            LuaAPI.lua_pushboolean(L, canQuick);
            LuaAPI.lua_pushboolean(L, canProcess);
            
            if (LuaAPI.lua_pcall(L, 4, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Calls table:hide() with self as the only argument and no results.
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
                    // Clears handler, table and value, then records hide so later calls skip Lua.
                    LuaAPI.lua_settop(L, errFunc - 1);if (_errorFunc == null) { _errorFunc = ListPool<string>.Get(); }
                _errorFunc.Add("hide"); return;
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                
            
            
            if (LuaAPI.lua_pcall(L, 1, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns the shared miss list to the pool and nulls it, so a repeated call releases
        /// nothing.
        /// </summary>
        protected override void DisposeSelf() { 
            if (_errorFunc != null) { ListPool<string>.Release(_errorFunc); } 
            _errorFunc = null; 
            }
    }
}
