using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.CompilerServices;
#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif


namespace XLua.CSObjectWrap
{
    public class pureluaIEpisodeBridge : LuaBase, game.lua.IEpisode
    {
		private List<string> _errorFunc;
		
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new pureluaIEpisodeBridge(reference, luaenv);
        }
        
        public pureluaIEpisodeBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
		}

        void game.lua.IEpisode.onQuickComplete()
        {
		
			lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("onQuickComplete")) {
					return;
				}
			
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "onQuickComplete");
    
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);
				
					if (_errorFunc == null) {
						_errorFunc = pure.utils.memory.ListPool<string>.Get();
					}
					_errorFunc.Add("onQuickComplete");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
			
                
                var result = LuaAPI.lua_pcall(L, 1, 0, errFunc);
                if (result != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        string game.lua.IEpisode.prefab
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "prefab");
                    if (0 != LuaAPI.xlua_pgettable(L, -2))
                    {
                        luaEnv.ThrowExceptionFromError(oldTop);
					}

                    
                    string __gen_ret = LuaAPI.lua_tostring(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    
                    return __gen_ret;
				}
			}
		}
        float game.lua.IEpisode.duration
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "duration");
                    if (0 != LuaAPI.xlua_pgettable(L, -2))
                    {
                        luaEnv.ThrowExceptionFromError(oldTop);
					}

                    
                    float __gen_ret = (float)LuaAPI.lua_tonumber(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    
                    return __gen_ret;
				}
			}
		}
        bool game.lua.IEpisode.precast
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "precast");
                    if (0 != LuaAPI.xlua_pgettable(L, -2))
                    {
                        luaEnv.ThrowExceptionFromError(oldTop);
					}

                    
                    bool __gen_ret = LuaAPI.lua_toboolean(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    
                    return __gen_ret;
				}
			}
		}
        
        protected override void DisposeSelf() {
			if (_errorFunc != null) {
				pure.utils.memory.ListPool<string>.Release(_errorFunc);
			}	
			_errorFunc = null;
        }
	}
}
