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
    public class purenetsocketLuaServerIParserBridge : LuaBase, pure.net.socket.LuaServer.IParser
    {
		private List<string> _errorFunc;
		
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new purenetsocketLuaServerIParserBridge(reference, luaenv);
        }
        
        public purenetsocketLuaServerIParserBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
		}

        void pure.net.socket.LuaServer.IParser.parse(byte[] data)
        {
		
			lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("parse")) {
					return;
				}
			
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "parse");
    
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);
				
					if (_errorFunc == null) {
						_errorFunc = pure.utils.memory.ListPool<string>.Get();
					}
					_errorFunc.Add("parse");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
			
                LuaAPI.lua_pushstring(L, data);
                
                var result = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (result != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        void pure.net.socket.LuaServer.IParser.setConnected(bool val)
        {
		
			lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("setConnected")) {
					return;
				}
			
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "setConnected");
    
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);
				
					if (_errorFunc == null) {
						_errorFunc = pure.utils.memory.ListPool<string>.Get();
					}
					_errorFunc.Add("setConnected");
                    return;
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
			
                LuaAPI.lua_pushboolean(L, val);
                
                var result = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (result != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                
                LuaAPI.lua_settop(L, errFunc - 1);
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
