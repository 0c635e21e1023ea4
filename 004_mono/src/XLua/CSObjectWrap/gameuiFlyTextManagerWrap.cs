/*
 * Exposes the static members of game.ui.FlyTextManager to Lua through xLua. Fly and SetInterval
 * become functions on the class table, and interval becomes a read-only static property.
 * __Register must run for a Lua state before Lua can reach these entries. Each callback reads its
 * arguments from the Lua stack, calls the C# member and returns how many values it pushed. A C#
 * exception is turned into a Lua error that carries the exception text.
 */
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    using System;
	using UnityEngine;
	using XLua;

    public class gameuiFlyTextManagerWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.ui.FlyTextManager);
			// All counts are zero and no instance entries follow, so Lua can do nothing on a
			// FlyTextManager object, only on the class table.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 3, 1, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "Fly", _m_Fly_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetInterval", _m_SetInterval_xlua_st_);
			
            
			// Only a getter is registered for interval, so Lua reads the current C# value on every
			// access but can change it only through SetInterval.
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "interval", _g_get_interval);
            
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // Calling the class table as a constructor from Lua ends here with an error.
            return LuaAPI.luaL_error(L, "game.ui.FlyTextManager does not have a constructor!");
        }
        
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Fly_xlua_st_(RealStatePtr L)
        {
            try {
            
            
            
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                // Static callbacks have no self, so the target is argument 1, the stage argument 2
                // and the table argument 3.
                long _target = LuaAPI.lua_toint64(L, 1);
                long _stage = LuaAPI.lua_toint64(L, 2);
                    LuaTable _bullets = (LuaTable)translator.GetObject(L, 3, typeof(LuaTable));
                
                    game.ui.FlyTextManager.Fly( _target, _stage, _bullets );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                // Returning luaL_error raises a Lua error in the caller, with the C# exception
                // text appended to the prefix.
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetInterval_xlua_st_(RealStatePtr L)
        {
            try {
            
            
            
                    // The Lua number is a double, and narrowing it to float rounds it; for
                    // example, 0.1 becomes the nearest float. Under the Lua C API, a value that is
                    // neither a number nor a numeric string reads as 0.
                    float _interval = (float)LuaAPI.lua_tonumber(L, 1);
                    
                    game.ui.FlyTextManager.SetInterval( _interval );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_interval(RealStatePtr L)
        {
            try {
            
                // One number is pushed, and 1 is returned below, so Lua receives exactly that
                // value.
                LuaAPI.lua_pushnumber(L, game.ui.FlyTextManager.interval);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        
	}
}
