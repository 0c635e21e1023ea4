/*
 * Registers mono.ui.elements.Bar with Lua with no instance members or indexers. There is only a
 * class entry, whose creation hook calls the parameterless constructor.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    public class monouielementsBarWrap 
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(mono.ui.elements.Bar);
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
                
                // The object is built only when exactly one value is on the stack; any other count
                // reaches the invalid-arguments error at the end.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    mono.ui.elements.Bar gen_ret = new mono.ui.elements.Bar();
                    // The created Bar is pushed and returned as one result.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e)
            {
                // Constructor exceptions become Lua errors prefixed with c# exception: and
                // followed by the exception text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to mono.ui.elements.Bar constructor!");
        }
        
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
    }
}
