/*
 * Publishes the game.ui.ListAction values CLICK, PRESS and RELEASE to Lua as constants on the
 * class table, with no instance members and no constructor.
 */
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    using System;
	using UnityEngine;
	using XLua;

    public class gameuiListActionWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.ui.ListAction);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 4, 0, 0);
            // Each value is cast to int at registration, so Lua sees plain numbers and compares
            // them as numbers, not as enum objects.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CLICK", (int)game.ui.ListAction.CLICK);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PRESS", (int)game.ui.ListAction.PRESS);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RELEASE", (int)game.ui.ListAction.RELEASE);
			
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaAPI.luaL_error(L, "game.ui.ListAction does not have a constructor!");
        }
        
		
		
		
		
		
    }
}
