/*
 * Exposes IList<double> to Lua scripts through three instance methods, a read/write hook pair for
 * integer keys, and a class entry whose constructor only raises an error. Every callback fetches
 * the ObjectTranslator from ObjectTranslatorPool by state instead of holding it. Each callback
 * reads fixed stack slots, with slot 1 holding the list, and calls the matching IList member. Any
 * C# exception is turned into a Lua error carrying the exception text. Indexes pass through
 * unchanged, so Lua sees the list as zero-based.
 */
using System;
using System.Collections.Generic;
using XLua;
using System.Collections;
namespace XLua.CSObjectWrap
{
    public class SystemCollectionsGenericIList_1_SystemDouble_Wrap
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(System.Collections.Generic.IList<double>);
			// Object registration is bracketed: the three method entries below are added between
			// this call and EndObjectRegister.
			Utils.BeginObjectRegister(type, L, translator, 0, 3, 0, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "IndexOf", _m_IndexOf);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Insert", _m_Insert);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveAt", _m_RemoveAt);
			
			
			
			// __CSIndexer and __NewIndexer are handed over here as the read and write hooks; both
			// decline non-number keys by returning false.
			Utils.EndObjectRegister(type, L, translator, __CSIndexer, __NewIndexer, null, null, null);

            // The class-level entry installs __CreateInstance, so calling the type from Lua
            // reaches its error path instead of building a list.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                
				
				// IList<double> is an interface, so the only outcome here is a Lua error with this
				// message.
				return LuaDLL.Lua.luaL_error(L, "System.Collections.Generic.IList<double> does not have a constructor!");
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
                // Handles only a list in slot 1 with a numeric key in slot 2; any other key type
                // skips to the single false result at the end.
                if(translator.Assignable<System.Collections.Generic.IList<double>>(L, 1) && LuaTypes.LUA_TNUMBER == LuaDLL.Lua.lua_type(L, 2))
                {
                    System.Collections.Generic.IList<double> gen_to_be_invoked = (System.Collections.Generic.IList<double>)translator.FastGetCSObj(L, 1);
                    // The key is used as-is, with no one-based shift: list[0] in Lua reads the
                    // first element and list[1] the second.
                    int gen_index = LuaDLL.Lua.xlua_tointeger(L, 2);

                    // Two results: true to mark the key as handled, then the element pushed as a
                    // Lua number.
                    LuaDLL.Lua.lua_pushboolean(L, true);
                        LuaDLL.Lua.lua_pushnumber(L, gen_to_be_invoked[gen_index]);
                    return 2;
                }
            }
            catch(System.Exception gen_e)
            {
                // Exceptions from the list's indexer, such as an index outside the list, become a
                // Lua error whose text is the prefix plus the exception's ToString output.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
                        // Reached when the guard fails; a lone false tells the caller that this
                        // hook did not handle the key.
                        LuaDLL.Lua.lua_pushboolean(L, false);
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        public static int __NewIndexer(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Writes also need a numeric value, so assigning a string or table to an index
                // fails the guard and returns false instead of throwing.
                if(translator.Assignable<System.Collections.Generic.IList<double>>(L, 1) && LuaTypes.LUA_TNUMBER == LuaDLL.Lua.lua_type(L, 2)&& LuaTypes.LUA_TNUMBER == LuaDLL.Lua.lua_type(L, 3))
                {
                    System.Collections.Generic.IList<double> gen_to_be_invoked = (System.Collections.Generic.IList<double>)translator.FastGetCSObj(L, 1);
                    int gen_index = LuaDLL.Lua.xlua_tointeger(L, 2);
                    // Stores through the C# indexer at the unshifted index: list[2] = 1.5 from Lua
                    // sets C# position 2 to 1.5.
                    gen_to_be_invoked[gen_index] = (double)LuaDLL.Lua.lua_tonumber(L, 3);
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
			    // Unlike the indexers, the methods do no type checks; a receiver of another type
			    // makes this cast throw, and the catch reports that as a Lua error.
			    System.Collections.Generic.IList<System.Double> gen_to_be_invoked = (System.Collections.Generic.IList<System.Double>)translator.FastGetCSObj(L, 1);
                // In the Lua C API, lua_tonumber gives 0 for a value that is neither a number nor
                // a numeric string, so such an argument makes IndexOf search for 0.
                System.Double _item = (double)LuaDLL.Lua.lua_tonumber(L, 2);
                
                    // Per the IList contract, the result is -1 when the item is absent, otherwise
                    // its zero-based position, and it is pushed to Lua unchanged.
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
			    System.Collections.Generic.IList<System.Double> gen_to_be_invoked = (System.Collections.Generic.IList<System.Double>)translator.FastGetCSObj(L, 1);
                // Index and item are read with no bounds or type check; the list's own Insert
                // decides whether the index is valid, and any exception it throws becomes the Lua
                // error.
                System.Int32 _index = (int)LuaDLL.Lua.xlua_tointeger(L, 2);
                System.Double _item = (double)LuaDLL.Lua.lua_tonumber(L, 3);
                
                gen_to_be_invoked.Insert( _index, _item );
                
                
                
                // Insert and RemoveAt push nothing, so a Lua caller gets no return values on
                // success.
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
			    System.Collections.Generic.IList<System.Double> gen_to_be_invoked = (System.Collections.Generic.IList<System.Double>)translator.FastGetCSObj(L, 1);
                // The index uses the same zero-based meaning as the indexer: list:RemoveAt(0) from
                // Lua removes the first element.
                System.Int32 _index = (int)LuaDLL.Lua.xlua_tointeger(L, 2);
                
                gen_to_be_invoked.RemoveAt( _index );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
		
		
		
		
		
		
		
		
    }
}
