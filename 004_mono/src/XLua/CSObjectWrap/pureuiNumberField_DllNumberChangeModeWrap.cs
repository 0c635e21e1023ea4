/*
 * Exposes pure.ui.NumberField_Dll.NumberChangeMode to Lua by giving its class table Sudden,
 * CharByChar, Roll and a __CastFrom converter. Object setup runs before class setup. The value and
 * function registrations sit between BeginClassRegister and EndClassRegister, where they target
 * Utils.CLS_IDX.
 */
using XLua;
using System;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class pureuiNumberField_DllNumberChangeModeWrap
    {
        public static void __Register(RealStatePtr L)
        {
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(pure.ui.NumberField_Dll.NumberChangeMode);
			
			
	        // All counts are zero and every callback is null, so values of this type expose no
	        // instance members to Lua.
	        Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);
            // The 4 is the three named values plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
            
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Sudden", pure.ui.NumberField_Dll.NumberChangeMode.Sudden);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CharByChar", pure.ui.NumberField_Dll.NumberChangeMode.CharByChar);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Roll", pure.ui.NumberField_Dll.NumberChangeMode.Roll);
			
			
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);

        }
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
			// Only argument 1 is read, and any extra arguments are ignored.
			var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // A Lua number such as 2 becomes (NumberChangeMode)2 with no check against the
                // named values.
                translator.PushpureuiNumberField_DllNumberChangeMode(L, (pure.ui.NumberField_Dll.NumberChangeMode)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                // The name tests run in order, and the first match pushes its value.
                if (LuaAPI.xlua_is_eq_str(L, 1, "Sudden"))
                { 
                    translator.PushpureuiNumberField_DllNumberChangeMode(L, pure.ui.NumberField_Dll.NumberChangeMode.Sudden);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "CharByChar"))
                { 
                    translator.PushpureuiNumberField_DllNumberChangeMode(L, pure.ui.NumberField_Dll.NumberChangeMode.CharByChar);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Roll"))
                { 
                    translator.PushpureuiNumberField_DllNumberChangeMode(L, pure.ui.NumberField_Dll.NumberChangeMode.Roll);
                }
                else
                {
                    // A numeric string such as "2" has Lua type string, so it goes through name
                    // matching and ends here with an error.
                    return LuaAPI.luaL_error(L, "invalid string for pure.ui.NumberField_Dll.NumberChangeMode!");
                }
            }
            else
            {
                // Tables, booleans, nil and userdata all land here.
                return LuaAPI.luaL_error(L, "invalid lua type for pure.ui.NumberField_Dll.NumberChangeMode! Expect number or string, got + " + lua_type);
            }
            
			return 1;
        }
    }
}
