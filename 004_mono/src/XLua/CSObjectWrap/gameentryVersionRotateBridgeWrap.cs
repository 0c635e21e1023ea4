/*
 * Bridges the static method game.entry.VersionRotateBridge.CheckVersion into Lua through xLua.
 * __Register adds the method to the class table. The bridge reads a 64-bit mask and a Lua table
 * from the stack, calls the method and returns its boolean. No instance members are registered,
 * and calling the type as a constructor from Lua raises an error.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

using System;
using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class gameentryVersionRotateBridgeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(game.entry.VersionRotateBridge);
			// The zero counts and the empty EndObjectRegister call leave the instance metatable
			// with no methods, fields or indexers.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "CheckVersion", _m_CheckVersion_xlua_st_);
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		
		/// <summary>
		/// Registered as the class constructor so that calling the type from Lua fails with a
		/// message instead of creating an object.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			return LuaAPI.luaL_error(L, "game.entry.VersionRotateBridge does not have a constructor!");
        }
		
            
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CheckVersion_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // Argument 1 is read as a 64-bit integer, so every bit of the mask reaches
                    // CheckVersion without narrowing to int.
                    long _stepMask = LuaAPI.lua_toint64(L, 1);
                    // The translator converts argument 2 to a LuaTable, which lets the C# method
                    // read the Lua modules table directly.
                    LuaTable _gameModules = (LuaTable)translator.GetObject(L, 2, typeof(LuaTable));
                    
                    bool gen_ret = game.entry.VersionRotateBridge.CheckVersion( _stepMask, _gameModules );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                        
                    
                    
                    return 1;
                }
                
            } catch(System.Exception e) {
            	// Turns any C# exception into a Lua error whose message carries the exception
            	// text, so Lua callers can catch it with pcall.
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
		
        
		
        
        
        
        
		
		
		
		
    }
}
