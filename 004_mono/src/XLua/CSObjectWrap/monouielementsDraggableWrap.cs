/*
 * Registers mono.ui.elements.Draggable with Lua with no instance members or indexers. Only a class
 * entry is set up, and its creation hook builds an instance with the parameterless constructor.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    public class monouielementsDraggableWrap 
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(mono.ui.elements.Draggable);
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
                
                // Construction happens only when the stack holds exactly one value; any other
                // count ends in the invalid-arguments error.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    mono.ui.elements.Draggable gen_ret = new mono.ui.elements.Draggable();
                    // The created Draggable is pushed to Lua as the one result.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e)
            {
                // A constructor exception is reported to Lua as an error prefixed with c#
                // exception: and followed by its text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to mono.ui.elements.Draggable constructor!");
        }
        
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
    }
}
