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
    public class gameaientityOperationCodeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			System.Type type = typeof(game.ai.entity.OperationCode);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, null, 6, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", game.ai.entity.OperationCode.None);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Move", game.ai.entity.OperationCode.Move);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Fire", game.ai.entity.OperationCode.Fire);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Locate", game.ai.entity.OperationCode.Locate);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LocateEnd", game.ai.entity.OperationCode.LocateEnd);
            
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
				translator.PushgameaientityOperationCode(L, (game.ai.entity.OperationCode)LuaAPI.xlua_tointeger(L, 1));
            }
     
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
                {
					translator.PushgameaientityOperationCode(L, (game.ai.entity.OperationCode)game.ai.entity.OperationCode.None);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Move"))
                {
					translator.PushgameaientityOperationCode(L, (game.ai.entity.OperationCode)game.ai.entity.OperationCode.Move);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Fire"))
                {
					translator.PushgameaientityOperationCode(L, (game.ai.entity.OperationCode)game.ai.entity.OperationCode.Fire);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Locate"))
                {
					translator.PushgameaientityOperationCode(L, (game.ai.entity.OperationCode)game.ai.entity.OperationCode.Locate);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "LocateEnd"))
                {
					translator.PushgameaientityOperationCode(L, (game.ai.entity.OperationCode)game.ai.entity.OperationCode.LocateEnd);
                }
                
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for game.ai.entity.OperationCode!");
                }
            }
     
			else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for game.ai.entity.OperationCode! Expect number or string, got + " + lua_type.ToString());
            }
			return 1;
        }
        

    }
}
