/*
 * Exposes mono.data.NpcFuncShop to Lua only as a constructible type: the instance metatable gets
 * no methods, getters or setters, and calling the class table runs __CreateInstance to build and
 * push a new object.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class monodataNpcFuncShopWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(mono.data.NpcFuncShop);
            
            // All counts after the translator are 0, matching the empty registration between this
            // call and EndObjectRegister.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            
            
            
            
            
			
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
                // A call with no arguments leaves only the class table on the stack, which is the
                // one case that constructs; any argument leads to the invalid-arguments error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    mono.data.NpcFuncShop gen_ret = new mono.data.NpcFuncShop();
					
                    translator.Push(L, gen_ret);
                    
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to mono.data.NpcFuncShop constructor!");
            
        }
        
        
        
        
        
        
    }
}
