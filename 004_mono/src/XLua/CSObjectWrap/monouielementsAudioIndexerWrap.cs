/*
 * Registers mono.ui.elements.AudioIndexer with Lua with no instance methods, properties or
 * indexers. Only a class entry is set up, and its creation hook builds an instance with the
 * parameterless constructor.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    public class monouielementsAudioIndexerWrap 
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(mono.ui.elements.AudioIndexer);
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
                
                // Construction runs only when the stack holds exactly one value; any other count
                // falls through to the invalid-arguments error.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    mono.ui.elements.AudioIndexer gen_ret = new mono.ui.elements.AudioIndexer();
                    // The new object is pushed to Lua as the single result.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e)
            {
                // An exception thrown by the constructor becomes a Lua error holding the prefix
                // and the exception text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to mono.ui.elements.AudioIndexer constructor!");
        }
        
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
    }
}
