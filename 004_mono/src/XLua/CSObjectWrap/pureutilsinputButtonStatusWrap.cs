/*
 * Exposes the ButtonStatus enum to Lua: __Register builds a class table holding each named value
 * plus a __CastFrom converter, and __CastFrom turns a Lua number or name string into a
 * ButtonStatus pushed back onto the Lua stack. Registration runs in a fixed order, with an empty
 * instance metatable first and then the class table, because the class-side calls address that
 * table by its stack position.
 */
using System;
using XLua;
using pure.utils.input;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class pureutilsinputButtonStatusWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			Utils.BeginObjectRegister(typeof(pure.utils.input.ButtonStatus), L, translator, 0, 0, 0, 0, (int)LuaTypes.LUA_TNONE);
			
			
			
			
			
            Utils.EndObjectRegister(typeof(pure.utils.input.ButtonStatus), L, translator, null, null,
			    null, null, null);

            // The 4 is the count of entries put in the class table below: three values and
            // __CastFrom.
            Utils.BeginClassRegister(typeof(pure.utils.input.ButtonStatus), L, null, 4, 0, 0);
            Utils.RegisterObject(L, translator, -4, "Press", pure.utils.input.ButtonStatus.Press);
            
            Utils.RegisterObject(L, translator, -4, "Release", pure.utils.input.ButtonStatus.Release);
            
            Utils.RegisterObject(L, translator, -4, "Click", pure.utils.input.ButtonStatus.Click);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			
			
			
			Utils.EndClassRegister(typeof(pure.utils.input.ButtonStatus), L, translator);
        }

        
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
		    LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// There is no range check: 7 becomes (ButtonStatus)7 even though no name maps to
				// it.
				translator.PushpureutilsinputButtonStatus(L, (pure.utils.input.ButtonStatus)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
				// Names must match exactly, so "press" falls through to the error.
				if(LuaAPI.xlua_is_eq_str(L, 1, "Press")) 
				{
					translator.PushpureutilsinputButtonStatus(L, pure.utils.input.ButtonStatus.Press);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Release")) 
				{
					translator.PushpureutilsinputButtonStatus(L, pure.utils.input.ButtonStatus.Release);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Click")) 
				{
					translator.PushpureutilsinputButtonStatus(L, pure.utils.input.ButtonStatus.Click);
				}
				else 
				{
					return LuaAPI.luaL_error(L, "invalid string for pure.utils.input.ButtonStatus!");
				}
            }
            else 
            {
                return LuaAPI.luaL_error(L, "invalid lua type for pure.utils.input.ButtonStatus! Expect number or string, got + " + lua_type);
            }
            
            // One result, the pushed enum value, is left for Lua.
            return 1;
        }
    }
}
