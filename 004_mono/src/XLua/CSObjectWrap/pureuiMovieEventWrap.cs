/*
 * Registers pure.ui.MovieEvent with a Lua state so that Lua sees Loop and Complete as class
 * fields, along with a __CastFrom function that turns a Lua number or string into the C# value.
 * __Register sets up the empty instance side first and then the class table. Lua calls __CastFrom,
 * which pushes its result through the state's translator.
 */
using XLua;
using System;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class pureuiMovieEventWrap
    {
        public static void __Register(RealStatePtr L)
        {
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(pure.ui.MovieEvent);
			
			
	        Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);
            // The 3 matches the class entries added below: Loop, Complete and __CastFrom.
            Utils.BeginClassRegister(type, L, null, 3, 0, 0);
            
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Loop", pure.ui.MovieEvent.Loop);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Complete", pure.ui.MovieEvent.Complete);
			
			
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);

        }
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
			var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // Any integer is cast directly, so a number with no matching name still yields a
                // value instead of an error.
                translator.PushpureuiMovieEvent(L, (pure.ui.MovieEvent)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                // Strings are matched against each name in turn, and any other string falls
                // through to the error branch.
                if (LuaAPI.xlua_is_eq_str(L, 1, "Loop"))
                { 
                    translator.PushpureuiMovieEvent(L, pure.ui.MovieEvent.Loop);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Complete"))
                { 
                    translator.PushpureuiMovieEvent(L, pure.ui.MovieEvent.Complete);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for pure.ui.MovieEvent!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for pure.ui.MovieEvent! Expect number or string, got + " + lua_type);
            }
            
			// One value, the converted MovieEvent, is left on the Lua stack.
			return 1;
        }
    }
}
