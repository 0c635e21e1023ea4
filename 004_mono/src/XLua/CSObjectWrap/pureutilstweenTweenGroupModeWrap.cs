/*
 * Lets Lua scripts reach TweenGroupMode: __Register places Sequential and Concurrent on a class
 * table along with __CastFrom. __CastFrom converts a Lua number or exact name into a
 * TweenGroupMode and pushes it as the single return value.
 */
using System;
using XLua;
using pure.utils.tween;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class pureutilstweenTweenGroupModeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			// No instance members are exported, so a pushed TweenGroupMode has no methods callable
			// from Lua.
			Utils.BeginObjectRegister(typeof(pure.utils.tween.TweenGroupMode), L, translator, 0, 0, 0, 0, (int)LuaTypes.LUA_TNONE);
			
			
			
			
			
            Utils.EndObjectRegister(typeof(pure.utils.tween.TweenGroupMode), L, translator, null, null,
			    null, null, null);

            // The 3 matches the entries stored below, two modes plus __CastFrom, and should change
            // with them.
            Utils.BeginClassRegister(typeof(pure.utils.tween.TweenGroupMode), L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, -4, "Sequential", pure.utils.tween.TweenGroupMode.Sequential);
            
            Utils.RegisterObject(L, translator, -4, "Concurrent", pure.utils.tween.TweenGroupMode.Concurrent);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			
			
			
			Utils.EndClassRegister(typeof(pure.utils.tween.TweenGroupMode), L, translator);
        }

        
		/// <summary>
		/// Needed so the Lua runtime can invoke this static method through a native pointer in
		/// ahead-of-time builds.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
		    LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// Any integer passes the cast unchecked; for example, 5 yields (TweenGroupMode)5.
				translator.PushpureutilstweenTweenGroupMode(L, (pure.utils.tween.TweenGroupMode)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
				if(LuaAPI.xlua_is_eq_str(L, 1, "Sequential")) 
				{
					translator.PushpureutilstweenTweenGroupMode(L, pure.utils.tween.TweenGroupMode.Sequential);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Concurrent")) 
				{
					translator.PushpureutilstweenTweenGroupMode(L, pure.utils.tween.TweenGroupMode.Concurrent);
				}
				else 
				{
					return LuaAPI.luaL_error(L, "invalid string for pure.utils.tween.TweenGroupMode!");
				}
            }
            else 
            {
                // Nil, tables, booleans and other types raise a Lua error naming the type
                // received.
                return LuaAPI.luaL_error(L, "invalid lua type for pure.utils.tween.TweenGroupMode! Expect number or string, got + " + lua_type);
            }
            
            return 1;
        }
    }
}
