/*
 * Gives Lua two static conversions from game.lua.BridgeCallAsset: one from a prefab path or name
 * to a pure.utils.mathTools.HashCode, and one from a HashCode back to a path. __Register builds a
 * class table that holds only these static functions and a constructor that raises an error. Each
 * wrapper reads its argument from Lua stack slot 1, calls the C# method and pushes one result. Any
 * C# exception becomes a Lua error. PrefabPathToGuid pushes its HashCode through the same
 * translator that PrefabGuidToPath reads from.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using System;
using UnityEngine;
using XLua;

namespace XLua.CSObjectWrap
{
    public class pureluaBridgeCallAssetWrap
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.lua.BridgeCallAsset);
            // Zero counts and null callbacks register no instance members, so Lua reaches the type
            // only through the class table built below.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
			
			
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PrefabPathToGuid", _m_PrefabPathToGuid_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PrefabGuidToPath", _m_PrefabGuidToPath_xlua_st_);
			
            
			Utils.EndClassRegister(type, L, translator);
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			// This is bound as the constructor, so any attempt from Lua to construct the type
			// always raises this error.
			return LuaAPI.luaL_error(L, "pure.lua.BridgeCallAsset does not have a constructor!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PrefabPathToGuid_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    
                string _pathOrName = LuaAPI.lua_tostring(L, 1);
                
                    pure.utils.mathTools.HashCode gen_ret = game.lua.BridgeCallAsset.PrefabPathToGuid( _pathOrName );
                // The translator's HashCode-specific pusher places the struct on the stack, and
                // return 1 reports that one value to Lua.
                translator.PushpureutilsmathToolsHashCode(L, gen_ret);

                
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PrefabGuidToPath_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    // Slot 1 must hold a value the translator can turn back into a HashCode, such as
			    // the one PrefabPathToGuid pushed.
			    pure.utils.mathTools.HashCode _hashCode;translator.Get(L, 1, out _hashCode);
				
				
				
                    string gen_ret = game.lua.BridgeCallAsset.PrefabGuidToPath( _hashCode );
                LuaAPI.lua_pushstring(L, gen_ret);

                
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
    }
}
