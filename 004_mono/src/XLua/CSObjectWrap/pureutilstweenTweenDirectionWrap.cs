/*
 * Exposes TweenDirection to Lua with its two names, FORWARD and REVERSE, as constants on a class
 * table. It also adds a __CastFrom function that turns a number or exact name string into a
 * TweenDirection value pushed back to the script.
 */
using System;
using XLua;
using pure.utils.tween;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class pureutilstweenTweenDirectionWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			Utils.BeginObjectRegister(typeof(pure.utils.tween.TweenDirection), L, translator, 0, 0, 0, 0, (int)LuaTypes.LUA_TNONE);
			
			
			
			
			
            Utils.EndObjectRegister(typeof(pure.utils.tween.TweenDirection), L, translator, null, null,
			    null, null, null);

            // 3 counts the class entries registered next: two directions and __CastFrom.
            Utils.BeginClassRegister(typeof(pure.utils.tween.TweenDirection), L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, -4, "FORWARD", pure.utils.tween.TweenDirection.FORWARD);
            
            Utils.RegisterObject(L, translator, -4, "REVERSE", pure.utils.tween.TweenDirection.REVERSE);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			
			
			
			Utils.EndClassRegister(typeof(pure.utils.tween.TweenDirection), L, translator);
        }

        
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
		    // Only the first Lua argument is inspected.
		    LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// The number is cast straight to the enum, so any integer is accepted, not just
				// the two named values.
				translator.PushpureutilstweenTweenDirection(L, (pure.utils.tween.TweenDirection)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
				// Case matters: "forward" fails the comparison and reaches the error branch.
				if(LuaAPI.xlua_is_eq_str(L, 1, "FORWARD")) 
				{
					translator.PushpureutilstweenTweenDirection(L, pure.utils.tween.TweenDirection.FORWARD);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "REVERSE")) 
				{
					translator.PushpureutilstweenTweenDirection(L, pure.utils.tween.TweenDirection.REVERSE);
				}
				else 
				{
					return LuaAPI.luaL_error(L, "invalid string for pure.utils.tween.TweenDirection!");
				}
            }
            else 
            {
                return LuaAPI.luaL_error(L, "invalid lua type for pure.utils.tween.TweenDirection! Expect number or string, got + " + lua_type);
            }
            
            // One return value, the pushed direction.
            return 1;
        }
    }
}
