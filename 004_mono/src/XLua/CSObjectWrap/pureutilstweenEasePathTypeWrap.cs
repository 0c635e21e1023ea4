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
    public class pureutilstweenEasePathTypeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			System.Type type = typeof(pure.utils.tween.EasePathType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LINE", pure.utils.tween.EasePathType.LINE);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CATMULLROM", pure.utils.tween.EasePathType.CATMULLROM);
            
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
				translator.PushpureutilstweenEasePathType(L, (pure.utils.tween.EasePathType)LuaAPI.xlua_tointeger(L, 1));
            }
     
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "LINE"))
                {
					translator.PushpureutilstweenEasePathType(L, (pure.utils.tween.EasePathType)pure.utils.tween.EasePathType.LINE);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CATMULLROM"))
                {
					translator.PushpureutilstweenEasePathType(L, (pure.utils.tween.EasePathType)pure.utils.tween.EasePathType.CATMULLROM);
                }
                
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for pure.utils.tween.EasePathType!");
                }
            }
     
			else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for pure.utils.tween.EasePathType! Expect number or string, got + " + lua_type.ToString());
            }
			return 1;
        }
        

    }
}
