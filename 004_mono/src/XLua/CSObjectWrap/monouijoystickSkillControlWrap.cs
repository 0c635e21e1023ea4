/*
 * Registers mono.ui.joystick.SkillControl with Lua with no instance methods, properties or
 * indexers. The only entry is at class level, and its creation hook calls the parameterless
 * constructor.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    public class monouijoystickSkillControlWrap 
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(mono.ui.joystick.SkillControl);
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
                
                // The parameterless constructor runs only when exactly one value is on the stack;
                // any other count falls to the error after the catch.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    mono.ui.joystick.SkillControl gen_ret = new mono.ui.joystick.SkillControl();
                    // The new SkillControl is pushed and returned to Lua as one value.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e)
            {
                // An exception from the constructor is raised in Lua with the prefix and the
                // exception text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to mono.ui.joystick.SkillControl constructor!");
        }
        
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
    }
}
