using System;
using System.Collections.Generic;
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
    public class gamemonomanagerISceneDataBridge : LuaBase, game.mono.manager.ISceneData
    {
		private List<string> _errorFunc;
		
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new gamemonomanagerISceneDataBridge(reference, luaenv);
        }
        
        public gamemonomanagerISceneDataBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
		}

        long game.mono.manager.ISceneData.id
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "id");
                    if (0 != LuaAPI.xlua_pgettable(L, -2))
                    {
                        luaEnv.ThrowExceptionFromError(oldTop);
					}

                    
                    long __gen_ret = LuaAPI.lua_toint64(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    
                    return __gen_ret;
				}
			}
            set
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "id");
                    LuaAPI.lua_pushint64(L, value);
                    if (0 != LuaAPI.xlua_psettable(L, -3))
                    {
                        luaEnv.ThrowExceptionFromError(oldTop);
					}

                    LuaAPI.lua_pop(L, 1);
				}
			}
		}
        int game.mono.manager.ISceneData.placeId
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "placeId");
                    if (0 != LuaAPI.xlua_pgettable(L, -2))
                    {
                        luaEnv.ThrowExceptionFromError(oldTop);
					}

                    
                    int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    
                    return __gen_ret;
				}
			}
		}
        int game.mono.manager.ISceneData.sceneType
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "sceneType");
                    if (0 != LuaAPI.xlua_pgettable(L, -2))
                    {
                        luaEnv.ThrowExceptionFromError(oldTop);
					}

                    
                    int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    
                    return __gen_ret;
				}
			}
		}
        string game.mono.manager.ISceneData.file
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "file");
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
        string game.mono.manager.ISceneData.extraFile
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "extraFile");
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
        string game.mono.manager.ISceneData.machine
		{
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    var oldTop = LuaAPI.lua_gettop(L);

                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "machine");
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
        
        protected override void DisposeSelf() {
			if (_errorFunc != null) {
				pure.utils.memory.ListPool<string>.Release(_errorFunc);
			}	
			_errorFunc = null;
        }
	}
}
