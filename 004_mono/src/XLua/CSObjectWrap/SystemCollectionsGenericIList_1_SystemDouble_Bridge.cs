/*
 * Exposes a Lua table to C# as an IList<double> by turning every interface member into a lookup of
 * the same-named field on that table. Methods fetch that field, check that it is a function, call
 * it with the table as the first argument followed by the C# arguments, and convert the single
 * result back to C#. Count and IsReadOnly read the field's value directly instead of calling it.
 * Every member holds luaEnv.luaEnvLock for the whole exchange with the shared Lua state and
 * restores the stack height it found. Names of functions found missing are cached in _errorFunc,
 * so later calls to them return a default value without touching Lua.
 */
using System;
using System.Collections.Generic;

using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Wraps one Lua table, referenced by luaReference from LuaBase, and dispatches each
    /// IList&lt;double&gt; and ICollection&lt;double&gt; member to it by name.
    /// </summary>
    public class SystemCollectionsGenericIList_1_SystemDouble_Bridge : LuaBase, IList<double>
    {
        /// <summary>
        /// Names of Lua functions found absent or not callable; once a name is here, its method
        /// returns default(T) at once, even if the table gains that function later. It stays null
        /// until the first miss and is taken from ListPool&lt;string&gt;.
        /// </summary>
        private List<string> _errorFunc;
        
        /// <summary>
        /// Factory taking the same arguments as the constructor, so the bridge can be created from
        /// a table reference and environment.
        /// </summary>
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            
			return new SystemCollectionsGenericIList_1_SystemDouble_Bridge(reference, luaenv);
        }
        public SystemCollectionsGenericIList_1_SystemDouble_Bridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
		
        
        /// <summary>
        /// Calls the table's IndexOf function with the item and converts its one result to int.
        /// Stack trace with 5 values already on the stack: errFunc is 6, the table goes to 7 and
        /// the key to 8. pgettable swaps the key for the function, the table is copied to 9 and 7
        /// removed, leaving function 7, self 8 and item 9. pcall consumes those three and leaves
        /// the result at 7, which is errFunc + 1.
        /// </summary>
        int System.Collections.Generic.IList<System.Double>.IndexOf(double item) 
        { 
			// The lock serialises use of luaEnv.L, which every wrapped object in the environment
			// shares.
			lock (luaEnv.luaEnvLock)
			{
			// A name cached as missing short-circuits here, so a repeated call costs no Lua work
			// and returns -0 as the int default, 0.
			if (_errorFunc != null && _errorFunc.Contains("IndexOf")) return default(int);
			var L = luaEnv.L;
            // errFunc is used as the error handler's stack slot: results land at errFunc + 1 and
            // errFunc - 1 is the height from before this call.
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "IndexOf");
            // xlua_pgettable reads table[key] protected, leaving the value where the key was; a
            // nonzero status means the read raised an error, which is thrown with the pre-call
            // height.
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			// Anything other than a function, including nil, is treated as an unimplemented
			// member: the stack is cut back to its entry height, the name is cached and the
			// default is returned instead of an exception.
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("IndexOf");
                return default(int);
            }
            // Copying the table above the function and then removing the original leaves function
            // then self, so the table is passed as the implicit first argument.
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.lua_pushnumber(L, item);
            
            // Two arguments, self and item, and one expected result; the handler at errFunc
            // processes any Lua error before it is thrown.
            if (LuaAPI.lua_pcall(L, 2, 1, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
            int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
            // Removing everything down to errFunc - 1 discards the result and the handler
            // together, leaving the caller's stack as it was.
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
			}
        }
        
        /// <summary>
        /// Calls Insert with self, index and item. The index is passed unchanged, so the Lua side
        /// receives the C# zero-based value.
        /// </summary>
        void System.Collections.Generic.IList<System.Double>.Insert(int index, double item) 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("Insert")) return;
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "Insert");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("Insert");
                return;
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.xlua_pushinteger(L, index);
            LuaAPI.lua_pushnumber(L, item);
            
            // Three arguments, self, index and item, and no results, so nothing is read back
            // before the stack is restored.
            if (LuaAPI.lua_pcall(L, 3, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
			}
        }
        
        /// <summary>
        /// Calls RemoveAt with self and the unchanged index; the missing-function path makes this a
        /// silent no-op.
        /// </summary>
        void System.Collections.Generic.IList<System.Double>.RemoveAt(int index) 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("RemoveAt")) return;
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "RemoveAt");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("RemoveAt");
                return;
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.xlua_pushinteger(L, index);
            
            if (LuaAPI.lua_pcall(L, 2, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
			}
        }
        
        /// <summary>
        /// Calls the table's GetEnumerator and converts the result to IEnumerator&lt;double&gt;.
        /// This member and the non-generic one share the cache key "GetEnumerator", so a miss
        /// through either disables both, and both then return null.
        /// </summary>
        System.Collections.Generic.IEnumerator<double> System.Collections.Generic.IEnumerable<System.Double>.GetEnumerator() 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("GetEnumerator")) return default(System.Collections.Generic.IEnumerator<System.Double>);
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            // The translator is only needed here to turn the Lua result back into a C# object.
            WrapPusher translator = luaEnv.translator as WrapPusher;
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "GetEnumerator");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("GetEnumerator");
                return default(System.Collections.Generic.IEnumerator<System.Double>);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            
            if (LuaAPI.lua_pcall(L, 1, 1, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
            // The result slot is converted by translator.GetObject with the requested type and
            // then cast; a returned value of another type makes the cast throw.
            System.Collections.Generic.IEnumerator<System.Double> __gen_ret = (System.Collections.Generic.IEnumerator<System.Double>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.IEnumerator<System.Double>));
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
			}
        }
        
        /// <summary>
        /// Same call as the generic GetEnumerator, but converts the result to the non-generic
        /// IEnumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("GetEnumerator")) return default(System.Collections.IEnumerator);
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            WrapPusher translator = luaEnv.translator as WrapPusher;
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "GetEnumerator");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("GetEnumerator");
                return default(System.Collections.IEnumerator);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            
            if (LuaAPI.lua_pcall(L, 1, 1, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
            System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator.GetObject(L, errFunc + 1, typeof(System.Collections.IEnumerator));
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
			}
        }
        
        /// <summary>
        /// Calls Add with self and the item, expecting no result.
        /// </summary>
        void System.Collections.Generic.ICollection<System.Double>.Add(double item) 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("Add")) return;
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "Add");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("Add");
                return;
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.lua_pushnumber(L, item);
            
            if (LuaAPI.lua_pcall(L, 2, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
			}
        }
        
        /// <summary>
        /// Calls Clear with only self, so pcall is told one argument and no results.
        /// </summary>
        void System.Collections.Generic.ICollection<System.Double>.Clear() 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("Clear")) return;
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "Clear");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("Clear");
                return;
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            
            if (LuaAPI.lua_pcall(L, 1, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
			}
        }
        
        /// <summary>
        /// Calls Contains with self and the item and reads one result as a bool.
        /// </summary>
        bool System.Collections.Generic.ICollection<System.Double>.Contains(double item) 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("Contains")) return default(bool);
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "Contains");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("Contains");
                return default(bool);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.lua_pushnumber(L, item);
            
            if (LuaAPI.lua_pcall(L, 2, 1, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
            // lua_toboolean follows Lua truthiness: nil and false give false, every other value,
            // including 0, gives true.
            bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
			}
        }
        
        /// <summary>
        /// Calls CopyTo with self, the C# array and the start index; the Lua function receives the
        /// array object, not a copy of its elements.
        /// </summary>
        void System.Collections.Generic.ICollection<System.Double>.CopyTo(double[] array, int arrayIndex) 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("CopyTo")) return;
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            WrapPusher translator = luaEnv.translator as WrapPusher;
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "CopyTo");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("CopyTo");
                return;
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            // The array is pushed through the translator, since it is a C# object rather than a
            // Lua primitive.
            translator.Push(L, array);
            LuaAPI.xlua_pushinteger(L, arrayIndex);
            
            if (LuaAPI.lua_pcall(L, 3, 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
			}
        }
        
        /// <summary>
        /// Calls Remove with self and the item and reads the single result with Lua truthiness, as
        /// Contains does.
        /// </summary>
        bool System.Collections.Generic.ICollection<System.Double>.Remove(double item) 
        { 
			lock (luaEnv.luaEnvLock)
			{
			if (_errorFunc != null && _errorFunc.Contains("Remove")) return default(bool);
			var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "Remove");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
			if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.lua_settop(L, errFunc - 1);
                if (_errorFunc == null) _errorFunc = pure.utils.memory.ListPool<string>.Get();
                _errorFunc.Add("Remove");
                return default(bool);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.lua_pushnumber(L, item);
            
            if (LuaAPI.lua_pcall(L, 2, 1, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                
            bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
			}
        }
		
        
        /// <summary>
        /// Reads the table's Count field as a plain value, not a function call; no error handler is
        /// pushed and missing names are not cached.
        /// </summary>
        int System.Collections.Generic.ICollection<System.Double>.Count
        { 
			get { 
			lock (luaEnv.luaEnvLock)
			{
			var L = luaEnv.L;
            // oldTop records the entry height, used as the height to restore if the protected
            // field read fails.
            int oldTop = LuaAPI.lua_gettop(L);
            LuaAPI.lua_getref(L, luaReference);
			
			LuaAPI.xlua_pushasciistring(L, "Count");
			if (0 != LuaAPI.xlua_pgettable(L, -2))
			{
				luaEnv.ThrowExceptionFromError(oldTop);
			}
            // With no call made, the value sits at the top and the table beneath it, so popping
            // two restores the stack to oldTop.
            int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
            LuaAPI.lua_pop(L, 2);
            return __gen_ret;
			}
			}
			
        }
        
        /// <summary>
        /// Reads the IsReadOnly field as a value with Lua truthiness, so a missing field (nil)
        /// reads as false.
        /// </summary>
        bool System.Collections.Generic.ICollection<System.Double>.IsReadOnly
        { 
			get { 
			lock (luaEnv.luaEnvLock)
			{
			var L = luaEnv.L;
            int oldTop = LuaAPI.lua_gettop(L);
            LuaAPI.lua_getref(L, luaReference);
			
			LuaAPI.xlua_pushasciistring(L, "IsReadOnly");
			if (0 != LuaAPI.xlua_pgettable(L, -2))
			{
				luaEnv.ThrowExceptionFromError(oldTop);
			}
            bool __gen_ret = LuaAPI.lua_toboolean(L, -1);
            LuaAPI.lua_pop(L, 2);
            return __gen_ret;
			}
			}
			
        }
        
		/// <summary>
		/// Maps the indexer onto the functions get_Item and set_Item. Unlike the methods above, a
		/// missing function here always throws and is never cached.
		/// </summary>
		double System.Collections.Generic.IList<System.Double>.this[int index] 
		{
		    get {
			lock (luaEnv.luaEnvLock)
			{
					var L = luaEnv.L;
					int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
					LuaAPI.lua_getref(L, luaReference);
					
					
					
					LuaAPI.xlua_pushasciistring(L, "get_Item");
					if (LuaAPI.xlua_pgettable(L, -2) != 0)
					{
						luaEnv.ThrowExceptionFromError(errFunc - 1);
					}
					// A message string is pushed before throwing, so the exception reports which
					// accessor function is absent.
					if(!LuaAPI.lua_isfunction(L, -1))
                    {
                    	LuaAPI.xlua_pushasciistring(L, "no such function get_Item");
                    	luaEnv.ThrowExceptionFromError(errFunc - 1);
                    }
                    LuaAPI.lua_pushvalue(L, -2);
                    LuaAPI.lua_remove(L, -3);
                    
                    LuaAPI.xlua_pushinteger(L, index);
                    
                    if (LuaAPI.lua_pcall(L, 2, 1, errFunc) != 0)
                        luaEnv.ThrowExceptionFromError(errFunc - 1);
                    // The single result is read with lua_tonumber, which gives 0 for a value that
                    // is neither a number nor a numeric string.
                    double __gen_ret = LuaAPI.lua_tonumber(L, errFunc + 1);
                    LuaAPI.lua_settop(L, errFunc - 1);
                    return __gen_ret;
			}
			}
		    // Calls set_Item with self, index and value, expecting no result.
		    set { 
			lock (luaEnv.luaEnvLock)
			{
					var L = luaEnv.L;
					int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
					LuaAPI.lua_getref(L, luaReference);
					
					LuaAPI.xlua_pushasciistring(L, "set_Item");
					if (LuaAPI.xlua_pgettable(L, -2) != 0)
					{
						luaEnv.ThrowExceptionFromError(errFunc - 1);
					}
					if(!LuaAPI.lua_isfunction(L, -1))
                    {
                    	LuaAPI.xlua_pushasciistring(L, "no such function set_Item");
                    	luaEnv.ThrowExceptionFromError(errFunc - 1);
                    }
					
                    LuaAPI.lua_pushvalue(L, -2);
                    LuaAPI.lua_remove(L, -3);
                    
                    LuaAPI.xlua_pushinteger(L, index);
                    
                    // value is the double assigned through the indexer, pushed after the index so
                    // the Lua function receives (self, index, value).
                    LuaAPI.lua_pushnumber(L, value);
                    
                    if (LuaAPI.lua_pcall(L, 3, 0, errFunc) != 0)
                        luaEnv.ThrowExceptionFromError(errFunc - 1);
                    LuaAPI.lua_settop(L, errFunc - 1);
			} 
		}
		}
		
		/// <summary>
		/// Returns the cached-name list to ListPool and clears the field, so the same list is not
		/// released a second time.
		/// </summary>
		protected override void DisposeSelf() {
			if (_errorFunc != null) pure.utils.memory.ListPool<string>.Release(_errorFunc);
			_errorFunc = null; 
		}
    }
}
