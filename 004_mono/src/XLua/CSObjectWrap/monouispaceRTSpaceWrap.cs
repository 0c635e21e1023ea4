/*
 * Registers mono.ui.space.RTSpace with Lua with no instance methods, properties or indexers. The
 * only entry is a class-level creation hook that calls the parameterless constructor.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    public class monouispaceRTSpaceWrap 
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(mono.ui.space.RTSpace);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                
                // An instance is built only when the stack holds exactly one value; any other
                // count leads to the error below.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    mono.ui.space.RTSpace gen_ret = new mono.ui.space.RTSpace();
                    // The new RTSpace is pushed to Lua as the one result.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e)
            {
                // A constructor exception is turned into a Lua error carrying the exception text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to mono.ui.space.RTSpace constructor!");
        }
        
		
		
		
		
		
		
		
		
		
		
		
		
		
		
    }
}
