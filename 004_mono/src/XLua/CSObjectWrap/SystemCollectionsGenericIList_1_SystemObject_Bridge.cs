/*
 * Exposes a Lua table as a C# IList<object>, so C# code can call list members on a table held by
 * reference. Nearly every member follows one pattern. It takes the environment lock and pushes the
 * error handler. It looks up a field of the same name on the table, then calls it as a method with
 * the table as self and the converted arguments, and reads back any result. Finally it restores
 * the stack to where it started. Count and IsReadOnly read plain fields and call nothing. When a
 * looked-up member is not a function, its name is recorded, and later calls to it return a default
 * without touching Lua.
 */
using System;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Derives from LuaBase, which supplies luaEnv and luaReference. Every member here uses those
    /// two values to reach the table.
    /// </summary>
    public class SystemCollectionsGenericIList_1_SystemObject_Bridge : LuaBase, System.Collections.Generic.IList<object>
    {
		/// <summary>
		/// Holds the names of members whose Lua field was found not to be a function. It stays null
		/// until the first such miss and is then rented from ListPool. DisposeSelf returns it to
		/// the pool. Names are never removed, so a miss lasts for the life of this object.
		/// </summary>
		private List<string> _errorFunc;
		
        /// <summary>
        /// A factory with the same parameters as the constructor, so a bridge can be built from a
        /// reference and an environment without using the concrete type.
        /// </summary>
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new SystemCollectionsGenericIList_1_SystemObject_Bridge(reference, luaenv);
        }
        
        public SystemCollectionsGenericIList_1_SystemObject_Bridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
        
        

        /// <summary>
        /// Calls the table's IndexOf field as IndexOf(self, item) and returns its first result as
        /// an int. If the field is not a function, the method returns default(int), which is 0, and
        /// never calls the field again. The other call-style members below repeat these same steps
        /// and differ only in the arguments pushed and the number of results.
        /// </summary>
        int System.Collections.Generic.IList<object>.IndexOf(object item) 
        {
            // All access to the shared Lua state is serialized on the environment's lock, because
            // every step below reads or changes the stack by relative index.
            lock (luaEnv.luaEnvLock)
            {
                // A name recorded by an earlier miss short-circuits the call before anything is
                // pushed, so the Lua stack is left untouched.
                if (_errorFunc != null && _errorFunc.Contains("IndexOf"))
                    return default(int);
					
                var L = luaEnv.L;
                // errFunc is the stack index of the pushed error handler. If the stack held t
                // values, the handler sits at t+1 = errFunc, and errFunc - 1 is the original top
                // that every exit path restores.
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                var translator_ = luaEnv.translator as WrapPusher;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "IndexOf");
            // This is a protected table read. A nonzero status means the lookup itself raised an
            // error, and ThrowExceptionFromError is given errFunc - 1 as the level to unwind to.
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            // A missing field or a non-function value is treated as "not implemented". It is
            // remembered rather than raised as an error.
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                // Setting the top to errFunc - 1 drops the fetched value, the table and the error
                // handler in one step.
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("IndexOf");
                return default(int);
            }
            // The stack holds handler(t+1), table(t+2), func(t+3). Pushing a copy of the table
            // gives table(t+4), and removing index -3 deletes the original. That leaves handler,
            // func(t+2), self(t+3), so the function is called with the table as its first
            // argument.
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
				translator_.PushAny(L, item);
                
                
                
                // Two arguments (self and item) and one result. If the Lua side raises an error,
                // the handler at errFunc processes it and the nonzero status becomes a C#
                // exception.
                if (LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                // After pcall the function and its arguments are replaced by the results. The
                // first result therefore lands at errFunc + 1, the slot the function occupied.
                int __ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __ret;
            }
        }
        

        /// <summary>
        /// Calls Insert(self, index, item) with no result. A missing field makes the call a silent
        /// no-op from then on.
        /// </summary>
        void System.Collections.Generic.IList<object>.Insert(int index, object item) 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("Insert"))
                    return;
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                var translator_ = luaEnv.translator as WrapPusher;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "Insert");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("Insert");
                return ;
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
                LuaAPI.xlua_pushinteger(L, index);
				translator_.PushAny(L, item);
                
                
                
                // Three arguments: self, index and item.
                if (LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        

        /// <summary>
        /// Calls RemoveAt(self, index). Nothing needs converting from C#, so the translator is not
        /// fetched.
        /// </summary>
        void System.Collections.Generic.IList<object>.RemoveAt(int index) 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("RemoveAt"))
                    return;
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "RemoveAt");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("RemoveAt");
                return ;
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
                LuaAPI.xlua_pushinteger(L, index);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        

        /// <summary>
        /// Calls Add(self, item) with no result.
        /// </summary>
        void System.Collections.Generic.ICollection<object>.Add(object item) 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("Add"))
                    return;
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                var translator_ = luaEnv.translator as WrapPusher;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "Add");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("Add");
                return ;
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
				translator_.PushAny(L, item);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        

        /// <summary>
        /// Calls Clear(self), which takes only the implicit self argument.
        /// </summary>
        void System.Collections.Generic.ICollection<object>.Clear() 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("Clear"))
                    return;
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "Clear");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("Clear");
                return ;
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        

        /// <summary>
        /// Calls Contains(self, item) and reads the first result as a Lua boolean. A missing field
        /// yields false.
        /// </summary>
        bool System.Collections.Generic.ICollection<object>.Contains(object item) 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("Contains"))
                    return default(bool);
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                var translator_ = luaEnv.translator as WrapPusher;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "Contains");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("Contains");
                return default(bool);
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
				translator_.PushAny(L, item);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                bool __ret = LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __ret;
            }
        }
        

        /// <summary>
        /// Calls CopyTo(self, array, arrayIndex). Whatever the Lua function does with the array is
        /// its own concern, and nothing is read back here.
        /// </summary>
        void System.Collections.Generic.ICollection<object>.CopyTo(object[] array, int arrayIndex) 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("CopyTo"))
                    return;
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                var translator_ = luaEnv.translator as WrapPusher;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "CopyTo");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("CopyTo");
                return ;
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
				// The array goes through Push, while the item arguments elsewhere in this class go
				// through PushAny.
				translator_.Push(L, array);
                LuaAPI.xlua_pushinteger(L, arrayIndex);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        

        /// <summary>
        /// Calls Remove(self, item) and returns its boolean result. A missing field yields false.
        /// </summary>
        bool System.Collections.Generic.ICollection<object>.Remove(object item) 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("Remove"))
                    return default(bool);
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                var translator_ = luaEnv.translator as WrapPusher;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "Remove");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("Remove");
                return default(bool);
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
				translator_.PushAny(L, item);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                bool __ret = LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __ret;
            }
        }

        /// <summary>
        /// Calls GetEnumerator(self) and converts the returned Lua value to
        /// IEnumerator&lt;object&gt;. A missing field yields null.
        /// </summary>
        System.Collections.Generic.IEnumerator<object> System.Collections.Generic.IEnumerable<object>.GetEnumerator() 
        {
            lock (luaEnv.luaEnvLock)
            {
                // Both GetEnumerator overloads record and check the same name. A miss in either
                // one therefore disables both.
                if (_errorFunc != null && _errorFunc.Contains("GetEnumerator"))
                    return default(System.Collections.Generic.IEnumerator<object>);
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                var translator_ = luaEnv.translator as WrapPusher;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "GetEnumerator");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("GetEnumerator");
                return default(System.Collections.Generic.IEnumerator<object>);
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                // The result at errFunc + 1 is converted by the translator for the requested type
                // and then cast. It is read before the stack is reset, because the reset discards
                // it.
                System.Collections.Generic.IEnumerator<object> __ret = (System.Collections.Generic.IEnumerator<object>)translator_.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.IEnumerator<object>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __ret;
            }
        }

        /// <summary>
        /// The non-generic overload performs the same call as the generic one but converts the
        /// result to the non-generic IEnumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("GetEnumerator"))
                    return default(System.Collections.IEnumerator);
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                var translator_ = luaEnv.translator as WrapPusher;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "GetEnumerator");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("GetEnumerator");
                return default(System.Collections.IEnumerator);
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                System.Collections.IEnumerator __ret = (System.Collections.IEnumerator)translator_.GetObject(L, errFunc + 1, typeof(System.Collections.IEnumerator));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __ret;
            }
        }

        /// <summary>
        /// Reads the table's Count field directly rather than calling a function. No error handler
        /// is pushed and no miss is recorded, so every access goes to Lua.
        /// </summary>
        int System.Collections.Generic.ICollection<object>.Count
        {
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    // top is saved so that an error during the read can unwind the stack to this
                    // level.
                    int top = LuaDLL.Lua.lua_gettop(L);
					    
                    LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.xlua_pushasciistring(L, "Count");
                if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                // The field value sits at -1, above the table at -2.
                int __ret = (int)LuaAPI.xlua_tointeger(L, -1);
                // Pops the value and the table, returning the stack to top.
                LuaDLL.Lua.lua_pop(L, 2);
                return __ret;
                }
            }
            
        }

        /// <summary>
        /// Reads the IsReadOnly field the same way as Count and interprets it as a Lua boolean.
        /// </summary>
        bool System.Collections.Generic.ICollection<object>.IsReadOnly
        {
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int top = LuaDLL.Lua.lua_gettop(L);
					    
                    LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.xlua_pushasciistring(L, "IsReadOnly");
                if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                bool __ret = LuaDLL.Lua.lua_toboolean(L, -1);
                LuaDLL.Lua.lua_pop(L, 2);
                return __ret;
                }
            }
            
        }

        /// <summary>
        /// The indexer calls get_Item(self, index) and set_Item(self, index, value) with the same
        /// stack steps as the methods above.
        /// </summary>
        object System.Collections.Generic.IList<object>.this[int index]
        {
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int errFuncGet = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                    WrapPusher translator_ = luaEnv.translator as WrapPusher;
					    
                    LuaDLL.Lua.lua_getref(L, luaReference);
                    LuaDLL.Lua.xlua_pushasciistring(L, "get_Item");
                    if (LuaDLL.Lua.xlua_pgettable(L, -2) != 0)
                    {
                        luaEnv.ThrowExceptionFromError(errFuncGet - 1);
                    }
                    
                    // Unlike the other members, a missing get_Item is not recorded and does not
                    // return a default. A message is pushed and an exception is thrown on every
                    // access.
                    if (!LuaDLL.Lua.lua_isfunction(L, -1)) 
                    {
                        LuaDLL.Lua.xlua_pushasciistring(L, "no such function get_Item");
                        luaEnv.ThrowExceptionFromError(errFuncGet - 1);
                    }
                    LuaDLL.Lua.lua_pushvalue(L, -2);
                    LuaDLL.Lua.lua_remove(L, -3);
                        LuaAPI.xlua_pushinteger(L, index);
                        
                        
                        
                        if (LuaDLL.Lua.lua_pcall(L, 2, 1, errFuncGet) != 0)
                        {
                            luaEnv.ThrowExceptionFromError(errFuncGet - 1);
                        }
                        
                        // The single result is converted as object, with no narrower target type.
                        object __ret = translator_.GetObject(L, errFuncGet + 1, typeof(object));
                    	LuaDLL.Lua.lua_settop(L, errFuncGet - 1);
                    
                    return __ret;
                }
            }
            
            set
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int errFuncSet = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                    WrapPusher translator_ = luaEnv.translator as WrapPusher;
					    
                    LuaDLL.Lua.lua_getref(L, luaReference);
                    LuaDLL.Lua.xlua_pushasciistring(L, "set_Item");
                    if (LuaDLL.Lua.xlua_pgettable(L, -2) != 0)
                    {
                        luaEnv.ThrowExceptionFromError(errFuncSet - 1);
                    }
                    
                    // As with get_Item, a missing set_Item always throws instead of being silently
                    // skipped.
                    if (!LuaDLL.Lua.lua_isfunction(L, -1)) 
                    {
                        LuaDLL.Lua.xlua_pushasciistring(L, "no such function set_Item");
                        luaEnv.ThrowExceptionFromError(errFuncSet - 1);
                    }
                    LuaDLL.Lua.lua_pushvalue(L, -2);
                    LuaDLL.Lua.lua_remove(L, -3);
                        LuaAPI.xlua_pushinteger(L, index);
						translator_.PushAny(L, value);
                        
                        
                        
                        if (LuaDLL.Lua.lua_pcall(L, 3, 0, errFuncSet) != 0)
                        {
                            luaEnv.ThrowExceptionFromError(errFuncSet - 1);
                        }
                        
                    	LuaDLL.Lua.lua_settop(L, errFuncSet - 1);
                }
            }
        }
        
		/// <summary>
		/// Returns the miss list to the pool and clears the field. This keeps a later dispose from
		/// releasing the same list twice.
		/// </summary>
		protected override void DisposeSelf()
		{

			if (_errorFunc != null)
				pure.utils.memory.ListPool<string>.Release(_errorFunc);
			_errorFunc = null;
		}
    }
}
