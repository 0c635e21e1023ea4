/*
 * Exposes static calls of game.ui.LogManager to Lua through xLua: a ready flag with a setter and a
 * getter, a float-returning GetFps, Warn, Error and Log, and Panel and RemovePanel, which take a
 * level and a key. All eight functions sit on the class table. Because static calls have no self,
 * each reads its arguments from stack index 1 upward. GetReady and GetFps push one result and
 * return 1; the rest return 0. A C# exception in any of them becomes a Lua error carrying the
 * exception text.
 */
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    using System;
	using UnityEngine;
	using XLua;

    public class gameuiLogManagerWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.ui.LogManager);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    // Eight functions are registered on the class table, and no static getters or setters,
		    // matching the zero counts.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 9, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SetReady", _m_SetReady_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetReady", _m_GetReady_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetFps", _m_GetFps_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Warn", _m_Warn_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Error", _m_Error_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Log", _m_Log_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Panel", _m_Panel_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "RemovePanel", _m_RemovePanel_xlua_st_);
            
			
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // LogManager is only used statically from Lua; constructing it raises this error.
            return LuaAPI.luaL_error(L, "game.ui.LogManager does not have a constructor!");
        }
        
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetReady_xlua_st_(RealStatePtr L)
        {
            try {
            
            
            
                    // Lua truthiness applies: nil, false or a missing argument give false, and
                    // every other value, including 0, gives true.
                    bool _value = LuaAPI.lua_toboolean(L, 1);
                    
                    game.ui.LogManager.SetReady( _value );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetReady_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                
                
                    
                    bool __gen_ret = game.ui.LogManager.GetReady(  );
                    // One boolean is pushed and 1 returned, so Lua gets it as the single result of
                    // the call.
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                    
                    
                    
                    return 1;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetFps_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                
                
                    
                    float __gen_ret = game.ui.LogManager.GetFps(  );
                    // The float widens to a Lua number, a double, without loss.
                    LuaAPI.lua_pushnumber(L, __gen_ret);
                    
                    
                    
                    return 1;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Warn_xlua_st_(RealStatePtr L)
        {
            try {
            
            
            
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                    // The text is argument 1. Argument 2 is read with target type object, so any
                    // Lua value is accepted there and passed on.
                    string _logTxt = LuaAPI.lua_tostring(L, 1);
                    System.Object _stack = translator.GetObject(L, 2, typeof(System.Object));
                    
                    game.ui.LogManager.Warn( _logTxt, _stack );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Error_xlua_st_(RealStatePtr L)
        {
            try {
            
            
            
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                    // Same argument layout as Warn: text first, then any value as the second
                    // argument.
                    string _logTxt = LuaAPI.lua_tostring(L, 1);
                    System.Object _stack = translator.GetObject(L, 2, typeof(System.Object));
                    
                    game.ui.LogManager.Error( _logTxt, _stack );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Log_xlua_st_(RealStatePtr L)
        {
            try {
			    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
                // Log shifts the text to argument 2: level first, then text, the colour string,
                // and the value at 4, as in Log(level, text, color, stack).
                int _level = LuaAPI.xlua_tointeger(L, 1);
                    string _logTxt = LuaAPI.lua_tostring(L, 2);
                    string _color = LuaAPI.lua_tostring(L, 3);
                    System.Object _stack = translator.GetObject(L, 4, typeof(System.Object));
                    
                    game.ui.LogManager.Log( _level, _logTxt, _color, _stack );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Panel_xlua_st_(RealStatePtr L)
        {
            try {
            
            
            
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                // Panel and RemovePanel take the same three arguments in the same order. The third
                // is read as object, so a table or a number is passed on just as a string would
                // be.
                int _level = LuaAPI.xlua_tointeger(L, 1);
                    string _key = LuaAPI.lua_tostring(L, 2);
                    System.Object _logTxt = translator.GetObject(L, 3, typeof(System.Object));
                    
                    game.ui.LogManager.Panel( _level, _key, _logTxt );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RemovePanel_xlua_st_(RealStatePtr L)
        {
            try {
            
            
            
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                int _level = LuaAPI.xlua_tointeger(L, 1);
                    string _key = LuaAPI.lua_tostring(L, 2);
                    System.Object _logTxt = translator.GetObject(L, 3, typeof(System.Object));
                    
                    game.ui.LogManager.RemovePanel( _level, _key, _logTxt );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
		
		
		
		
    }
}
