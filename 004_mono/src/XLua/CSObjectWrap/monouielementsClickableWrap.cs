/*
 * Registers mono.ui.elements.Clickable with Lua with no instance methods, properties or indexers.
 * The only entry is a class-level creation hook that calls the parameterless constructor.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    public class monouielementsClickableWrap 
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(mono.ui.elements.Clickable);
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
                
                // Only a stack of exactly one value leads to construction; any other count falls
                // through to the error below.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    mono.ui.elements.Clickable gen_ret = new mono.ui.elements.Clickable();
                    // The new Clickable is handed to Lua as the single return value.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e)
            {
                // If the constructor throws, the exception text is raised as a Lua error.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to mono.ui.elements.Clickable constructor!");
        }
        
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
    }
}
