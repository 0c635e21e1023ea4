/*
 * Gives Lua access to TweenState: __Register stores STOPPED, PAUSED, PLAYING and STARTED on a
 * class table together with __CastFrom. __CastFrom converts a Lua number or exact uppercase name
 * into a TweenState pushed as its one result.
 */
using System;
using XLua;
using pure.utils.tween;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class pureutilstweenTweenStateWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			Utils.BeginObjectRegister(typeof(pure.utils.tween.TweenState), L, translator, 0, 0, 0, 0, (int)LuaTypes.LUA_TNONE);
			
			
			
			
			
            Utils.EndObjectRegister(typeof(pure.utils.tween.TweenState), L, translator, null, null,
			    null, null, null);

            // 5 counts the four states plus __CastFrom added below.
            Utils.BeginClassRegister(typeof(pure.utils.tween.TweenState), L, null, 5, 0, 0);
            // Each constant lands in the class table at stack index -4, which is valid only until
            // EndClassRegister runs.
            Utils.RegisterObject(L, translator, -4, "STOPPED", pure.utils.tween.TweenState.STOPPED);
            
            Utils.RegisterObject(L, translator, -4, "PAUSED", pure.utils.tween.TweenState.PAUSED);
            
            Utils.RegisterObject(L, translator, -4, "PLAYING", pure.utils.tween.TweenState.PLAYING);
            
            Utils.RegisterObject(L, translator, -4, "STARTED", pure.utils.tween.TweenState.STARTED);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			
			
			
			Utils.EndClassRegister(typeof(pure.utils.tween.TweenState), L, translator);
        }

        
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
		    LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			// Numbers are cast without a check, so 9 becomes (TweenState)9 whether or not a state
			// has that value.
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				translator.PushpureutilstweenTweenState(L, (pure.utils.tween.TweenState)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
				// Matching is exact: "playing" in lowercase is rejected, since only the uppercase
				// names are compared.
				if(LuaAPI.xlua_is_eq_str(L, 1, "STOPPED")) 
				{
					translator.PushpureutilstweenTweenState(L, pure.utils.tween.TweenState.STOPPED);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "PAUSED")) 
				{
					translator.PushpureutilstweenTweenState(L, pure.utils.tween.TweenState.PAUSED);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "PLAYING")) 
				{
					translator.PushpureutilstweenTweenState(L, pure.utils.tween.TweenState.PLAYING);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "STARTED")) 
				{
					translator.PushpureutilstweenTweenState(L, pure.utils.tween.TweenState.STARTED);
				}
				else 
				{
					return LuaAPI.luaL_error(L, "invalid string for pure.utils.tween.TweenState!");
				}
            }
            else 
            {
                // A boolean, nil, table or function argument raises a Lua error that includes the
                // Lua type received.
                return LuaAPI.luaL_error(L, "invalid lua type for pure.utils.tween.TweenState! Expect number or string, got + " + lua_type);
            }
            
            // Returning 1 hands the pushed TweenState back to the Lua caller.
            return 1;
        }
    }
}
