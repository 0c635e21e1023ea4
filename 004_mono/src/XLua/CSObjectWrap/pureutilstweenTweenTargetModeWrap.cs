#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using System;

using XLua;

namespace XLua.CSObjectWrap
{
    public class pureutilstweenTweenTargetModeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			System.Type type = typeof(pure.utils.tween.TweenTargetMode);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "From", pure.utils.tween.TweenTargetMode.From);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "To", pure.utils.tween.TweenTargetMode.To);
            
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
      
			Utils.EndClassRegister(type, L, translator);
        }

        
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				translator.PushpureutilstweenTweenTargetMode(L, (pure.utils.tween.TweenTargetMode)LuaAPI.xlua_tointeger(L, 1));
            }
     
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "From"))
                {
					translator.PushpureutilstweenTweenTargetMode(L, (pure.utils.tween.TweenTargetMode)pure.utils.tween.TweenTargetMode.From);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "To"))
                {
					translator.PushpureutilstweenTweenTargetMode(L, (pure.utils.tween.TweenTargetMode)pure.utils.tween.TweenTargetMode.To);
                }
                
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for pure.utils.tween.TweenTargetMode!");
                }
            }
     
			else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for pure.utils.tween.TweenTargetMode! Expect number or string, got + " + lua_type.ToString());
            }
			return 1;
        }
        

    }
}
