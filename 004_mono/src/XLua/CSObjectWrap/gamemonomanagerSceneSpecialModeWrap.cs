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
    public class gamemonomanagerSceneSpecialModeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			System.Type type = typeof(game.mono.manager.SceneSpecialMode);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, null, 5, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Plot", game.mono.manager.SceneSpecialMode.Plot);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Episode", game.mono.manager.SceneSpecialMode.Episode);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "IOLock", game.mono.manager.SceneSpecialMode.IOLock);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PlotPrefix", game.mono.manager.SceneSpecialMode.PlotPrefix);
            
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
				translator.PushgamemonomanagerSceneSpecialMode(L, (game.mono.manager.SceneSpecialMode)LuaAPI.xlua_tointeger(L, 1));
            }
     
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "Plot"))
                {
					translator.PushgamemonomanagerSceneSpecialMode(L, (game.mono.manager.SceneSpecialMode)game.mono.manager.SceneSpecialMode.Plot);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Episode"))
                {
					translator.PushgamemonomanagerSceneSpecialMode(L, (game.mono.manager.SceneSpecialMode)game.mono.manager.SceneSpecialMode.Episode);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "IOLock"))
                {
					translator.PushgamemonomanagerSceneSpecialMode(L, (game.mono.manager.SceneSpecialMode)game.mono.manager.SceneSpecialMode.IOLock);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "PlotPrefix"))
                {
					translator.PushgamemonomanagerSceneSpecialMode(L, (game.mono.manager.SceneSpecialMode)game.mono.manager.SceneSpecialMode.PlotPrefix);
                }
                
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for game.mono.manager.SceneSpecialMode!");
                }
            }
     
			else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for game.mono.manager.SceneSpecialMode! Expect number or string, got + " + lua_type.ToString());
            }
			return 1;
        }
        

    }
}
