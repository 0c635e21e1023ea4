/*
 * Makes pure.ui.UITweenParameter usable from Lua by filling its class table with seven named
 * values, from X through Color, and a __CastFrom converter. __Register is the setup step and must
 * run on a state before Lua code reads these names. After that, __CastFrom works per call: it
 * reads argument 1 and pushes one UITweenParameter through the translator found for that state.
 */
using XLua;
using System;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class pureuiUITweenParameterWrap
    {
        public static void __Register(RealStatePtr L)
        {
            // The translator is passed to the registration calls below, which use it to push the
            // values onto the class table.
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(pure.ui.UITweenParameter);
			
			
	        Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);
            // The 8 equals the seven values plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 8, 0, 0);
            
            
			// Each value is stored on the class table under its C# name.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "X", pure.ui.UITweenParameter.X);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Y", pure.ui.UITweenParameter.Y);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScaleX", pure.ui.UITweenParameter.ScaleX);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScaleY", pure.ui.UITweenParameter.ScaleY);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RotateZ", pure.ui.UITweenParameter.RotateZ);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Alpha", pure.ui.UITweenParameter.Alpha);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Color", pure.ui.UITweenParameter.Color);
			
			
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);

        }
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            // The translator is looked up again here because this callback receives only the state
            // pointer.
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
			var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // For example, the number 3 becomes (UITweenParameter)3; which name that is, if
                // any, depends on the type's declared values.
                translator.PushpureuiUITweenParameter(L, (pure.ui.UITweenParameter)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                // Names are tried in the order registered above, so "Alpha" passes five failed
                // comparisons before it matches.
                if (LuaAPI.xlua_is_eq_str(L, 1, "X"))
                { 
                    translator.PushpureuiUITweenParameter(L, pure.ui.UITweenParameter.X);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Y"))
                { 
                    translator.PushpureuiUITweenParameter(L, pure.ui.UITweenParameter.Y);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScaleX"))
                { 
                    translator.PushpureuiUITweenParameter(L, pure.ui.UITweenParameter.ScaleX);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScaleY"))
                { 
                    translator.PushpureuiUITweenParameter(L, pure.ui.UITweenParameter.ScaleY);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "RotateZ"))
                { 
                    translator.PushpureuiUITweenParameter(L, pure.ui.UITweenParameter.RotateZ);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Alpha"))
                { 
                    translator.PushpureuiUITweenParameter(L, pure.ui.UITweenParameter.Alpha);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Color"))
                { 
                    translator.PushpureuiUITweenParameter(L, pure.ui.UITweenParameter.Color);
                }
                else
                {
                    // An unmatched name, including a numeric string like "3", ends in a Lua error.
                    return LuaAPI.luaL_error(L, "invalid string for pure.ui.UITweenParameter!");
                }
            }
            else
            {
                // The message appends the argument's LuaTypes value.
                return LuaAPI.luaL_error(L, "invalid lua type for pure.ui.UITweenParameter! Expect number or string, got + " + lua_type);
            }
            
			return 1;
        }
    }
}
