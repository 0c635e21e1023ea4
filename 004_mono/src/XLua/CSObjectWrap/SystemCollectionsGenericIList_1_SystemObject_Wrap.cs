/*
 * Exposes IList<object> to Lua with the same structure used for IList<double>: IndexOf, Insert and
 * RemoveAt as instance methods, integer-key read/write hooks, and a constructor entry that only
 * errors. Values cross the boundary through the translator rather than as raw numbers. Elements
 * are pushed with PushAny, and incoming values are converted with GetObject to System.Object. Each
 * callback looks up the translator by state, takes the list from slot 1, and turns C# exceptions
 * into Lua errors.
 */
using System;
using System.Collections.Generic;
using XLua;
using System.Collections;
namespace XLua.CSObjectWrap
{
    public class SystemCollectionsGenericIList_1_SystemObject_Wrap
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(System.Collections.Generic.IList<object>);
			// The IndexOf, Insert and RemoveAt entries below must fall between this call and
			// EndObjectRegister.
			Utils.BeginObjectRegister(type, L, translator, 0, 3, 0, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "IndexOf", _m_IndexOf);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Insert", _m_Insert);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveAt", _m_RemoveAt);
			
			
			
			// The indexer hooks are passed here; each answers false for keys it does not handle,
			// so the rest of the lookup is left to the caller.
			Utils.EndObjectRegister(type, L, translator, __CSIndexer, __NewIndexer, null, null, null);

            // The class entry's creation hook is __CreateInstance, which refuses construction.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                
				
				// An interface cannot be instantiated, so this call ends in a Lua error naming the
				// type.
				return LuaDLL.Lua.luaL_error(L, "System.Collections.Generic.IList<object> does not have a constructor!");
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        public static int __CSIndexer(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a numeric key on an assignable list is served; a string key such as a
                // method name falls through to the false result.
                if(translator.Assignable<System.Collections.Generic.IList<object>>(L, 1) && LuaTypes.LUA_TNUMBER == LuaDLL.Lua.lua_type(L, 2))
                {
                    System.Collections.Generic.IList<object> gen_to_be_invoked = (System.Collections.Generic.IList<object>)translator.FastGetCSObj(L, 1);
                    // Zero-based with no shift, so list[0] in Lua returns the first element.
                    int gen_index = LuaDLL.Lua.xlua_tointeger(L, 2);

                    LuaDLL.Lua.lua_pushboolean(L, true);
                        // PushAny is used instead of a number push because an object slot can hold
                        // a value of any type.
                        translator.PushAny(L, gen_to_be_invoked[gen_index]);
                    return 2;
                }
            }
            catch(System.Exception gen_e)
            {
                // Faults such as an out-of-range index reach Lua as an error carrying the
                // exception's full text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
                        // A single false signals that this hook declined the key.
                        LuaDLL.Lua.lua_pushboolean(L, false);
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        public static int __NewIndexer(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Unlike the double wrapper, the value in slot 3 only has to pass
                // Assignable<object>; if it does not, nothing is written and false is returned.
                if(translator.Assignable<System.Collections.Generic.IList<object>>(L, 1) && LuaTypes.LUA_TNUMBER == LuaDLL.Lua.lua_type(L, 2) && translator.Assignable<System.Object>(L, 3))
                {
                    System.Collections.Generic.IList<object> gen_to_be_invoked = (System.Collections.Generic.IList<object>)translator.FastGetCSObj(L, 1);
                    int gen_index = LuaDLL.Lua.xlua_tointeger(L, 2);
                    // The Lua value is converted to a C# object before the store, for example
                    // list[1] = x sets C# position 1.
                    gen_to_be_invoked[gen_index] = (System.Object)translator.GetObject(L, 3, typeof(System.Object));
                    LuaDLL.Lua.lua_pushboolean(L, true);
                    return 1;
                }
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            LuaDLL.Lua.lua_pushboolean(L, false);
            return 1;
        }
        
        
        
        
        
        
        
		
		
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IndexOf(RealStatePtr L)
        {
		
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // The methods cast slot 1 without checking it first; a wrong receiver throws here
			    // and comes back as a Lua error.
			    System.Collections.Generic.IList<object> gen_to_be_invoked = (System.Collections.Generic.IList<object>)translator.FastGetCSObj(L, 1);
                // IndexOf receives the converted object, so whether it matches depends on the
                // list's equality for that converted value; a miss yields -1.
                System.Object _item = (System.Object)translator.GetObject(L, 2, typeof(System.Object));
                
                    int gen_ret = gen_to_be_invoked.IndexOf( _item );
                    LuaDLL.Lua.xlua_pushinteger(L, gen_ret);
            
            
                
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Insert(RealStatePtr L)
        {
		
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    System.Collections.Generic.IList<object> gen_to_be_invoked = (System.Collections.Generic.IList<object>)translator.FastGetCSObj(L, 1);
                System.Int32 _index = (int)LuaDLL.Lua.xlua_tointeger(L, 2);
                // The item is converted with GetObject just as in the write hook, while the index
                // is passed straight through, so Insert(0, v) puts v at the front.
                System.Object _item = (System.Object)translator.GetObject(L, 3, typeof(System.Object));
                
                gen_to_be_invoked.Insert( _index, _item );
                
                
                
                // Insert and RemoveAt return no values to Lua.
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RemoveAt(RealStatePtr L)
        {
		
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    System.Collections.Generic.IList<object> gen_to_be_invoked = (System.Collections.Generic.IList<object>)translator.FastGetCSObj(L, 1);
                System.Int32 _index = (int)LuaDLL.Lua.xlua_tointeger(L, 2);
                
                // Bounds are left to the list; an invalid index throws, and the catch below
                // reports it.
                gen_to_be_invoked.RemoveAt( _index );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
		
		
		
		
		
		
		
		
    }
}
