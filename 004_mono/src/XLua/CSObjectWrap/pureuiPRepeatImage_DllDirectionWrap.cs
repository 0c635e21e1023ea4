/*
 * Binds pure.ui.PRepeatImage_Dll.Direction for Lua. It publishes Horiazontal and Vertical on the
 * class table, plus a __CastFrom that accepts either an integer or one of those two names. Both
 * methods look up the translator from the Lua state pointer, because __CastFrom runs as a static
 * callback that receives only L.
 */
using XLua;
using System;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class pureuiPRepeatImage_DllDirectionWrap
    {
        public static void __Register(RealStatePtr L)
        {
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(pure.ui.PRepeatImage_Dll.Direction);
			
			
	        Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);
            // The 3 counts Horiazontal, Vertical and __CastFrom.
            Utils.BeginClassRegister(type, L, null, 3, 0, 0);
            
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Horiazontal", pure.ui.PRepeatImage_Dll.Direction.Horiazontal);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Vertical", pure.ui.PRepeatImage_Dll.Direction.Vertical);
			
			
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);

        }
		
		
		/// <summary>
		/// This attribute lets the static method be handed to native Lua as a callback, which
		/// ahead-of-time compiled platforms require.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
			var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // xlua_tointeger reads the number as an integer, and the result is cast to
                // Direction without a range check.
                translator.PushpureuiPRepeatImage_DllDirection(L, (pure.ui.PRepeatImage_Dll.Direction)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                // Lua must pass the string exactly as registered above, "Horiazontal".
                if (LuaAPI.xlua_is_eq_str(L, 1, "Horiazontal"))
                { 
                    translator.PushpureuiPRepeatImage_DllDirection(L, pure.ui.PRepeatImage_Dll.Direction.Horiazontal);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Vertical"))
                { 
                    translator.PushpureuiPRepeatImage_DllDirection(L, pure.ui.PRepeatImage_Dll.Direction.Vertical);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for pure.ui.PRepeatImage_Dll.Direction!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for pure.ui.PRepeatImage_Dll.Direction! Expect number or string, got + " + lua_type);
            }
            
			// Returning 1 tells Lua that one result was pushed.
			return 1;
        }
    }
}
