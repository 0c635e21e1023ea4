/*
 * Exposes a Lua table to C# as an IList<UnityEngine.Object>. Each list method forwards to the
 * table entry of the same name, while Count and IsReadOnly read plain fields. Every call takes
 * luaEnv.luaEnvLock and pushes the error handler. It then fetches the entry, calls it with the
 * table as first argument followed by the C# arguments, converts any result, and resets the stack
 * to its height before the call. A method whose entry is not a function is recorded in _errorFunc,
 * so later calls return a default value without entering Lua. DisposeSelf gives that list back to
 * its pool.
 */
using XLua;
using System.Collections;
using System.Collections.Generic;

namespace XLua
{
	namespace CSObjectWrap
	{
		using LuaDLL = XLua.LuaDLL.Lua;

		/// <summary>
		/// A table without a given function still satisfies the interface: most members then do
		/// nothing and return default values, but the indexer throws.
		/// </summary>
		public class SystemCollectionsGenericIList_1_UnityEngineObject_Bridge : LuaBase, System.Collections.Generic.IList<UnityEngine.Object>, System.Collections.Generic.ICollection<UnityEngine.Object>, System.Collections.Generic.IEnumerable<UnityEngine.Object>, System.Collections.IEnumerable
		{
			/// <summary>
			/// Names of methods whose table entry was found not to be a function. It stays null
			/// until the first miss, then comes from ListPool and is released in DisposeSelf. Both
			/// GetEnumerator overloads record and check the same key, so a miss through one also
			/// disables the other.
			/// </summary>
			List<string> _errorFunc;
			/// <summary>
			/// Factory with the (reference, env) shape that builds a bridge over an existing Lua
			/// reference.
			/// </summary>
			public static LuaBase __Create(int reference, LuaEnv luaenv)
			{
				return new SystemCollectionsGenericIList_1_UnityEngineObject_Bridge(reference, luaenv);
			}
			
			public SystemCollectionsGenericIList_1_UnityEngineObject_Bridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
			{
			}
            
			/// <summary>
			/// The table's IndexOf function is called as IndexOf(self, item), and its result is
			/// read back as an integer.
			/// </summary>
			int  System.Collections.Generic.IList<UnityEngine.Object>.IndexOf(UnityEngine.Object item)
			{
				// The shared state L is used by every bridge on this environment, so all stack
				// work here must happen under the environment's lock.
				lock (luaEnv.luaEnvLock)
				{

					// A name recorded earlier as missing returns default at once, which for
					// IndexOf is 0.
					if (_errorFunc != null && _errorFunc.Contains("IndexOf"))
					{
						return default(int);
					}
					var L = luaEnv.L;
				    // Pushes the error handler. Its index anchors the rest: the function sits at
				    // errorFunc + 1, the result replaces it there, and errorFunc - 1 is the height
				    // to restore.
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
					var translator = luaEnv.translator as WrapPusher;

					// Stack is now handler, table, key. pgettable replaces the key with
					// table["IndexOf"] and returns nonzero if the lookup itself raised an error.
					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "IndexOf");
					if (LuaDLL.xlua_pgettable(L, -2) != 0)
					{
						// The pre-call height is passed so the stack can be reset to it when the
						// error is raised as an exception.
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					    
					// A nil or non-function entry is remembered by name. Both the value and the
					// table are cleared, along with the handler, before skipping the call.
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("IndexOf");
						return default(int);   
					}
					// Copying the table above the function and removing the original below it
					// leaves handler, function, table, so the table becomes the self argument.
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					translator.Push(L, item);
					    
					// Two arguments, self and item, with one result requested. With the handler at
					// 5, the function is at 6 and the result lands at 6, which is errorFunc + 1.
					if (LuaDLL.lua_pcall(L, 2, 1, errorFunc) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					int __gen_ret = LuaDLL.xlua_tointeger(L, errorFunc + 1);
					// Drops the result and the handler, returning the stack to the height it had
					// on entry.
					LuaDLL.lua_settop(L, errorFunc - 1);
					return __gen_ret;
				}
			}
			
			/// <summary>
			/// Calls Insert(self, index, item) with no result. The index is passed through
			/// unchanged, so its base is whatever the caller and the Lua function agree on.
			/// </summary>
			void System.Collections.Generic.IList<UnityEngine.Object>.Insert(int index, UnityEngine.Object item)
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("Insert"))
					{
						return;
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
					var translator = luaEnv.translator as WrapPusher;

					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "Insert");
					if (LuaDLL.xlua_pgettable(L, -2) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					    
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("Insert");
						return ;  
					}
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					LuaDLL.xlua_pushinteger(L, index);
					translator.Push(L, item);
					    
					if (LuaDLL.lua_pcall(L, 3, 0, errorFunc) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					LuaDLL.lua_settop(L, errorFunc - 1);
				}
			}
			
			/// <summary>
			/// Calls RemoveAt(self, index). Only an integer is pushed, so no translator is needed.
			/// </summary>
			void System.Collections.Generic.IList<UnityEngine.Object>.RemoveAt(int index)
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("RemoveAt"))
					{
						return;
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);

					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "RemoveAt");
					if (LuaDLL.xlua_pgettable(L, -2) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					    
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("RemoveAt");
						return ;   
					}
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					LuaDLL.xlua_pushinteger(L, index);
					    
					if (LuaDLL.lua_pcall(L, 2, 0, errorFunc) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					LuaDLL.lua_settop(L, errorFunc - 1);
				}
			}
			
			/// <summary>
			/// Calls GetEnumerator(self) and converts the single result through the translator to
			/// IEnumerator&lt;UnityEngine.Object&gt;. The cast applies to whatever object GetObject
			/// produces.
			/// </summary>
			System.Collections.Generic.IEnumerator<UnityEngine.Object> System.Collections.Generic.IEnumerable<UnityEngine.Object>.GetEnumerator()
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("GetEnumerator"))
					{
						return default(System.Collections.Generic.IEnumerator<UnityEngine.Object>);
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
					var translator = luaEnv.translator as WrapPusher;
					
					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "GetEnumerator");
					
					if (LuaDLL.xlua_pgettable(L, -2) != 0) {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("GetEnumerator");
						return default(System.Collections.Generic.IEnumerator<UnityEngine.Object>);   
					}
					
					
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					
					if (LuaDLL.lua_pcall(L, 1, 1, errorFunc) != 0)
				    {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					System.Collections.Generic.IEnumerator<UnityEngine.Object> __gen_ret = (System.Collections.Generic.IEnumerator<UnityEngine.Object>)translator.GetObject(L, errorFunc + 1, typeof(System.Collections.Generic.IEnumerator<UnityEngine.Object>));
					LuaDLL.lua_settop(L, errorFunc - 1);
					return __gen_ret;
				}
			}
			
			/// <summary>
			/// Non-generic overload following the same path, converting to
			/// System.Collections.IEnumerator instead.
			/// </summary>
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("GetEnumerator"))
					{
						return default(System.Collections.IEnumerator);
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
					var translator = luaEnv.translator as WrapPusher;
					
					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "GetEnumerator");
					
					if (LuaDLL.xlua_pgettable(L, -2) != 0) {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("GetEnumerator");
						return default(System.Collections.IEnumerator);   
					}
					
					
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					
					if (LuaDLL.lua_pcall(L, 1, 1, errorFunc) != 0)
				    {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator.GetObject(L, errorFunc + 1, typeof(System.Collections.IEnumerator));
					LuaDLL.lua_settop(L, errorFunc - 1);
					return __gen_ret;
				}
			}
			
			/// <summary>
			/// Calls Add(self, item). The item goes through the translator, so Lua receives the
			/// Unity object as userdata.
			/// </summary>
			void System.Collections.Generic.ICollection<UnityEngine.Object>.Add(UnityEngine.Object item)
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("Add"))
					{
						return;
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
					var translator = luaEnv.translator as WrapPusher;
					
					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "Add");
					
					if (LuaDLL.xlua_pgettable(L, -2) != 0) {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("Add");
						return ;   
					}
					
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					translator.Push(L, item);
					
					if (LuaDLL.lua_pcall(L, 2, 0, errorFunc) != 0)
				    {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					LuaDLL.lua_settop(L, errorFunc - 1);
				}
			}
			
			/// <summary>
			/// Calls Clear(self) with only the table as argument and no result.
			/// </summary>
			void System.Collections.Generic.ICollection<UnityEngine.Object>.Clear()
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("Clear"))
					{
						return;
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);

					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "Clear");
					
					if (LuaDLL.xlua_pgettable(L, -2) != 0) {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("Clear");
						return ;   
					}
					
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					
					if (LuaDLL.lua_pcall(L, 1, 0, errorFunc) != 0)
				    {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					LuaDLL.lua_settop(L, errorFunc - 1);
				}
			}
			
			/// <summary>
			/// Calls Contains(self, item). lua_toboolean applies Lua truthiness, so nil and false
			/// give false and any other value gives true.
			/// </summary>
			bool System.Collections.Generic.ICollection<UnityEngine.Object>.Contains(UnityEngine.Object item)
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("Contains"))
					{
						return default(bool);
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
					var translator = luaEnv.translator as WrapPusher;
					
					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "Contains");
					
					if (LuaDLL.xlua_pgettable(L, -2) != 0) {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("Contains");
						return default(bool);   
					}
					
					
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					translator.Push(L, item);
					
					
					if (LuaDLL.lua_pcall(L, 2, 1, errorFunc) != 0)
				    {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					bool __gen_ret = LuaDLL.lua_toboolean(L, errorFunc + 1);
					LuaDLL.lua_settop(L, errorFunc - 1);
					return __gen_ret;
				}
			}
			
			/// <summary>
			/// Calls CopyTo(self, array, arrayIndex). The C# array itself is pushed, so any filling
			/// happens through the Lua function writing into that object.
			/// </summary>
			void System.Collections.Generic.ICollection<UnityEngine.Object>.CopyTo(UnityEngine.Object[] array, int arrayIndex)
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("CopyTo"))
					{
						return;
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
					var translator = luaEnv.translator as WrapPusher;
					
					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "CopyTo");
					
					if (LuaDLL.xlua_pgettable(L, -2) != 0) {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("CopyTo");
						return ;   
					}
					
					
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					translator.Push(L, array);
					LuaDLL.xlua_pushinteger(L, arrayIndex);
					
					
					if (LuaDLL.lua_pcall(L, 3, 0, errorFunc) != 0)
				    {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					LuaDLL.lua_settop(L, errorFunc - 1);
				}
			}
			
			/// <summary>
			/// Calls Remove(self, item) and reads its result with Lua truthiness, as Contains does.
			/// </summary>
			bool System.Collections.Generic.ICollection<UnityEngine.Object>.Remove(UnityEngine.Object item)
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("Remove"))
					{
						return default(bool);
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
					var translator = luaEnv.translator as WrapPusher;
					
					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "Remove");
					
					if (LuaDLL.xlua_pgettable(L, -2) != 0) {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("Remove");
						return default(bool);   
					}
					
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					translator.Push(L, item);
					
					if (LuaDLL.lua_pcall(L, 2, 1, errorFunc) != 0)
				    {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					bool __gen_ret = LuaDLL.lua_toboolean(L, errorFunc + 1);
					LuaDLL.lua_settop(L, errorFunc - 1);
					return __gen_ret;
				}
			}
			
			
			/// <summary>
			/// Reads table.Count as a value rather than calling a function. No error handler is
			/// pushed, so the height from lua_gettop is what an error restores to. Misses are not
			/// recorded in _errorFunc.
			/// </summary>
			int System.Collections.Generic.ICollection<UnityEngine.Object>.Count
			{
				get
				{
					lock (luaEnv.luaEnvLock)
					{
						var L = luaEnv.L;
						int top = LuaDLL.lua_gettop(L);
						LuaDLL.lua_getref(L, luaReference);
						LuaDLL.xlua_pushasciistring(L, "Count");
						if (LuaDLL.xlua_pgettable(L, -2) != 0)
						{
							luaEnv.ThrowExceptionFromError(top);
						}
						int __ret = LuaDLL.xlua_tointeger(L, -1);
						// Pops the value and the table, the two slots pushed since top was taken.
						LuaDLL.lua_pop(L, 2);
						return __ret;
					}
				}
			}
			
			/// <summary>
			/// Same field read as Count, with the value converted to a boolean by Lua truthiness.
			/// </summary>
			bool System.Collections.Generic.ICollection<UnityEngine.Object>.IsReadOnly
			{
				get
				{
					lock (luaEnv.luaEnvLock)
					{
						var L = luaEnv.L;
						int top = LuaDLL.lua_gettop(L);
						LuaDLL.lua_getref(L, luaReference);
						LuaDLL.xlua_pushasciistring(L, "IsReadOnly");
						if (LuaDLL.xlua_pgettable(L, -2) != 0)
						{
							luaEnv.ThrowExceptionFromError(top);
						}
						bool __ret = LuaDLL.lua_toboolean(L, -1);
						LuaDLL.lua_pop(L, 2);
						return __ret;
					}
				}
			}
			
			/// <summary>
			/// Unlike the methods, the indexer does not record a missing get_Item or set_Item. It
			/// throws on every such access.
			/// </summary>
			UnityEngine.Object System.Collections.Generic.IList<UnityEngine.Object>.this[int index]
			{
				get
				{
					lock (luaEnv.luaEnvLock)
					{
					    var L = luaEnv.L;
					    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
						var translator = luaEnv.translator as WrapPusher;
						
						LuaDLL.lua_getref(L, luaReference);
						LuaDLL.xlua_pushasciistring(L, "get_Item");
						
						if (LuaDLL.xlua_pgettable(L, -2) != 0)
						{
						    luaEnv.ThrowExceptionFromError(errorFunc - 1);
						}
						
						if (!LuaDLL.lua_isfunction(L, -1))
						{
							// Pushes an error message on top of the stack before throwing on a
							// missing function.
							LuaDLL.xlua_pushasciistring(L, "no such function get_Item");
							luaEnv.ThrowExceptionFromError(errorFunc - 1);
						}
						
						LuaDLL.lua_pushvalue(L, -2);
						LuaDLL.lua_remove(L, -3);
						// get_Item is called as get_Item(self, index), so the table receives the
						// caller's index unchanged.
						LuaDLL.xlua_pushinteger(L, index);
						
						
						if (LuaDLL.lua_pcall(L, 2, 1, errorFunc) != 0)
						{
						    luaEnv.ThrowExceptionFromError(errorFunc - 1);
						}
						
						// Converts the returned Lua value through the translator to
						// UnityEngine.Object.
						UnityEngine.Object __gen_ret = (UnityEngine.Object)translator.GetObject(L, errorFunc + 1, typeof(UnityEngine.Object));
						LuaDLL.lua_settop(L, errorFunc - 1);
						return __gen_ret;
					}
				}
				
				set
				{
					lock (luaEnv.luaEnvLock)
					{
					    var L = luaEnv.L;
					    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);
						var translator = luaEnv.translator as WrapPusher;
						
						LuaDLL.lua_getref(L, luaReference);
						LuaDLL.xlua_pushasciistring(L, "set_Item");
						
						if (LuaDLL.xlua_pgettable(L, -2) != 0)
						{
						    luaEnv.ThrowExceptionFromError(errorFunc - 1);
						}
						
						if (!LuaDLL.lua_isfunction(L, -1))
						{
							LuaDLL.xlua_pushasciistring(L, "no such function set_Item");
							luaEnv.ThrowExceptionFromError(errorFunc - 1);
						}
						
						LuaDLL.lua_pushvalue(L, -2);
						LuaDLL.lua_remove(L, -3);
						LuaDLL.xlua_pushinteger(L, index);
						// set_Item takes three arguments, self, index and the new value, and
						// returns nothing.
						translator.Push(L, value);
						
						
						if (LuaDLL.lua_pcall(L, 3, 0, errorFunc) != 0)
						{
						    luaEnv.ThrowExceptionFromError(errorFunc - 1);
						}
						LuaDLL.lua_settop(L, errorFunc - 1);
					}
				}
			}
			
			/// <summary>
			/// Returns the pooled name list and clears the field, so a released list is not used
			/// again by this bridge.
			/// </summary>
			protected override void DisposeSelf()
			{
		 		   if (_errorFunc != null)
					{
						pure.utils.memory.ListPool<string>.Release(_errorFunc);
					}
					_errorFunc = null;
			}
		}
	}
}
