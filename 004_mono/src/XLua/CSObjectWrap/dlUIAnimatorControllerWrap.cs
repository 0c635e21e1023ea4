/*
 * Exposes dl.UI.AnimatorController to Lua through xLua. __Register fills the instance metatable
 * with three method callbacks plus a getter and setter for _animator, then builds the class table,
 * whose constructor is __CreateInstance. Each callback looks up the ObjectTranslator for the
 * calling Lua state, reads its arguments from fixed stack slots, calls into C#, and turns any
 * exception into a Lua error. The callbacks are private, so Lua can reach them only after
 * __Register has run for the state.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class dlUIAnimatorControllerWrap
    {
        public static void __Register(IntPtr L)
        {
            // The translator is looked up from the Lua state pointer rather than stored, so each
            // call uses the translator belonging to the calling state.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(dl.UI.AnimatorController);
            
            // The counts 0, 3, 1, 1 match what is registered before EndObjectRegister: no
            // metamethods, three methods, one getter and one setter; adding or removing a
            // registration means changing these counts too.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 1, 1, -1);
            
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetTrigger", _m_SetTrigger);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetFloat", _m_SetFloat);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetBool", _m_SetBool);
            
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_animator", _g_get__animator);
            
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_animator", _s_set__animator);
            
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // Passing __CreateInstance here is what makes calling the class table from Lua
            // construct a new instance.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The class table itself is the only stack value, so this matches only a call with
                // no further arguments; any extra argument falls through to the invalid-arguments
                // error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    dl.UI.AnimatorController gen_ret = new dl.UI.AnimatorController();
					
                    translator.Push(L, gen_ret);
                    
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                // luaL_error raises a Lua error whose message carries the full exception text and
                // does not return normally.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to dl.UI.AnimatorController constructor!");
            
        }
        
        
        
        
        
        
        /// <summary>
        /// Expects a colon call such as obj:SetTrigger(name): slot 1 holds the wrapped object and
        /// slot 2 the trigger name; returning 0 gives Lua no results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetTrigger(IntPtr L)
        {
            try {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            dl.UI.AnimatorController gen_to_be_invoked = (dl.UI.AnimatorController)translator.FastGetCSObj(L, 1);
            
            
            
                
                {
                    string trigger = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.SetTrigger( trigger );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetFloat(IntPtr L)
        {
            try {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            dl.UI.AnimatorController gen_to_be_invoked = (dl.UI.AnimatorController)translator.FastGetCSObj(L, 1);
            
            
            
                
                {
                    string key = LuaAPI.lua_tostring(L, 2);
                    // lua_tonumber yields 0 for a value that is neither a number nor a numeric
                    // string, and the double is narrowed to float, so 0.1 arrives as the nearest
                    // float, about 0.100000001.
                    float value = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    gen_to_be_invoked.SetFloat( key, value );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetBool(IntPtr L)
        {
            try {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            dl.UI.AnimatorController gen_to_be_invoked = (dl.UI.AnimatorController)translator.FastGetCSObj(L, 1);
            
            
            
                
                {
                    string key = LuaAPI.lua_tostring(L, 2);
                    // Lua truth rules apply: only nil and false give false, so obj:SetBool("x", 0)
                    // passes true.
                    bool value = LuaAPI.lua_toboolean(L, 3);
                    
                    gen_to_be_invoked.SetBool( key, value );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__animator(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                dl.UI.AnimatorController gen_to_be_invoked = (dl.UI.AnimatorController)translator.FastGetCSObj(L, 1);
                    // The Animator is pushed through the translator, so Lua receives it as a
                    // wrapped C# object; the return of 1 below reports that single value.
                    translator.Push(L, gen_to_be_invoked._animator);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set__animator(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                dl.UI.AnimatorController gen_to_be_invoked = (dl.UI.AnimatorController)translator.FastGetCSObj(L, 1);
                // Slot 2 holds the new value, converted with UnityEngine.Animator as the target
                // type; an exception from the conversion or the cast is reported as a Lua error
                // and the field keeps its old value.
                gen_to_be_invoked._animator = (UnityEngine.Animator)translator.GetObject(L, 2, typeof(UnityEngine.Animator));
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        
    }
}
