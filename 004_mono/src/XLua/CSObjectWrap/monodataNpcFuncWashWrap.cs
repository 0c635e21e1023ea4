/*
 * Exposes mono.data.NpcFuncWash to Lua with a parameterless constructor and a readable funcType
 * field. __Register adds one getter and no setter to the instance metatable, so Lua can read
 * funcType but has no registered handler to assign it. The class table's constructor is
 * __CreateInstance, which pushes the new object to Lua.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class monodataNpcFuncWashWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(mono.data.NpcFuncWash);
            
            // The getter count of 1 corresponds to the single funcType registration below; method
            // and setter counts are 0.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 1, 0, -1);
            
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "funcType", _g_get_funcType);
            
            
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only the no-argument call, where the class table is the sole stack value, builds
                // an instance; anything else falls through to the invalid-arguments error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    mono.data.NpcFuncWash gen_ret = new mono.data.NpcFuncWash();
					
                    translator.Push(L, gen_ret);
                    
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to mono.data.NpcFuncWash constructor!");
            
        }
        
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_funcType(IntPtr L)
        {
            try {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            mono.data.NpcFuncWash gen_to_be_invoked = (mono.data.NpcFuncWash)translator.FastGetCSObj(L, 1);
                // funcType goes to Lua as an integer, and the return of 1 reports that one value
                // on the stack.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.funcType);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
    }
}
