/*
 * Bridges game.manager.SoundManager.PlaySound into Lua through xLua. __Register puts that one
 * static method in the class table, and the bridge passes the first Lua argument to it as a string
 * and returns nothing. No instance members are registered, and calling the type as a constructor
 * raises a Lua error.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

using System;
using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class gamemanagerSoundManagerWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(game.manager.SoundManager);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "PlaySound", _m_PlaySound_xlua_st_);
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		
		/// <summary>
		/// This constructor slot always raises a Lua error, so Lua cannot create SoundManager
		/// objects.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			return LuaAPI.luaL_error(L, "game.manager.SoundManager does not have a constructor!");
        }
		
            
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PlaySound_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                
                {
                    // Argument 1 is read as the sound name and passed to PlaySound unchanged.
                    string _name = LuaAPI.lua_tostring(L, 1);
                    
                    game.manager.SoundManager.PlaySound( _name );
                    
                    
                    
                    // Zero results, so the Lua call evaluates to nothing.
                    return 0;
                }
                
            } catch(System.Exception e) {
            	// An exception thrown by PlaySound becomes a Lua error whose message includes the
            	// exception text.
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
		
        
		
        
        
        
        
		
		
		
		
    }
}
