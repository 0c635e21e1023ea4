/*
 * Exposes game.ui.MapManager to Lua through xLua. The static GetEntities function and the
 * entityList value are placed on the class table, and instances get no members. GetEntities
 * chooses between two C# overloads by inspecting both arguments and hands the resulting Int64
 * array back to Lua as one value.
 */
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    using System;
	using UnityEngine;
	using XLua;

    public class gameuiMapManagerWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.ui.MapManager);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetEntities", _m_GetEntities_xlua_st_);
            
			
            
			
            
			// The field is read once here and its value is stored in the class table. Lua keeps
			// that value, so a later reassignment of MapManager.entityList in C# is not seen
			// through this entry, unlike the getter-based interval in FlyTextManager.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "entityList", game.ui.MapManager.entityList);
            
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaAPI.luaL_error(L, "game.ui.MapManager does not have a constructor!");
        }
        
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetEntities_xlua_st_(RealStatePtr L)
        {
            try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            
            
            
            
                // Exactly two arguments are required; any other count skips both branches and ends
                // in the invalid-arguments error.
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // Two Lua numbers take the (int, int) overload because this test runs first; for
                // example, GetEntities(3, 1) never reaches the typed branch below.
                if(__gen_param_count == 2&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1)) && (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2)))
                {
                    int _l = LuaAPI.xlua_tointeger(L, 1);
                    int _t = LuaAPI.xlua_tointeger(L, 2);
                    
                        System.Int64[] __gen_ret = game.ui.MapManager.GetEntities( _l, _t );
                        translator.Push(L, __gen_ret);
                    return 1;
                }
                // Reached when the arguments convert to EntityType and MapSize; translator.Get
                // fills each through an out parameter.
                if(__gen_param_count == 2&& translator.Assignable<game.ai.entity.EntityType>(L, 1) && translator.Assignable<game.ui.MapSize>(L, 2)) 
                {
                    game.ai.entity.EntityType _type;translator.Get(L, 1, out _type);
                    game.ui.MapSize _size;translator.Get(L, 2, out _size);
                    
                        System.Int64[] __gen_ret = game.ui.MapManager.GetEntities( _type, _size );
                        translator.Push(L, __gen_ret);
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Only reached when neither branch matched, for example a number paired with a string.
            return LuaAPI.luaL_error(L, "invalid arguments to game.ui.MapManager.GetEntities!");
        }
        
		
		
		
		
		
    }
}
