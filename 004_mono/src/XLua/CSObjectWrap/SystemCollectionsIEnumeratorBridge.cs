/*
 * Exposes a Lua table as a non-generic C# IEnumerator. MoveNext and Reset call the table's
 * functions of those names with the table as self, while Current reads a plain field. A function
 * member that is found missing is remembered in a pooled name list, and from then on it returns a
 * default without touching Lua. The list is released on dispose.
 */
using System;
using XLua;
using System.Collections.Generic;


namespace XLua.CSObjectWrap
{
    public class SystemCollectionsIEnumeratorBridge : LuaBase, System.Collections.IEnumerator
    {
		/// <summary>
		/// Names of members whose Lua field was not a function. It is rented lazily from ListPool
		/// and released in DisposeSelf.
		/// </summary>
		private List<string> _errorFunc;
		
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new SystemCollectionsIEnumeratorBridge(reference, luaenv);
        }
        
        public SystemCollectionsIEnumeratorBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
        
        

        /// <summary>
        /// Calls MoveNext(self) and returns its first result as a boolean. A missing field makes
        /// MoveNext return false from then on, which ends any iteration over this enumerator.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext() 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("MoveNext"))
                    return default(bool);
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "MoveNext");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("MoveNext");
                return default(bool);
            }
            LuaDLL.Lua.lua_pushvalue(L, -2);
            LuaDLL.Lua.lua_remove(L, -3);
                
                
                
                if (LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc) != 0)
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                // The result sits at errFunc + 1, where the function was before pcall replaced it.
                bool __flg = LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __flg;
            }
        }
        

        /// <summary>
        /// Calls Reset(self) with no result. A missing field turns every later Reset into a no-op.
        /// </summary>
        void System.Collections.IEnumerator.Reset() 
        {
            lock (luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("Reset"))
                    return;
					
                var L = luaEnv.L;
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.xlua_pushasciistring(L, "Reset");
            if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaDLL.Lua.lua_isfunction(L, -1))
            {
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
				if (_errorFunc == null)
					_errorFunc = pure.utils.memory.ListPool<string>.Get();
				
				_errorFunc.Add("Reset");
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
        /// Reads the Current field directly rather than calling a function. Because no miss is
        /// recorded, each access reads the table again, and the value is converted as object.
        /// </summary>
        object System.Collections.IEnumerator.Current
        {
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int top = LuaDLL.Lua.lua_gettop(L);
                    var translator_ = luaEnv.translator as WrapPusher;
					    
                    LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.xlua_pushasciistring(L, "Current");
                if (0 != LuaDLL.Lua.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                object __ret = translator_.GetObject(L, -1, typeof(object));
                // Pops the value and the table, restoring the stack to top.
                LuaDLL.Lua.lua_pop(L, 2);
                return __ret;
                }
            }
            
        }

        
		/// <summary>
		/// Releases the pooled list and clears the field, so the list is returned to the pool at
		/// most once.
		/// </summary>
		protected override void DisposeSelf()
		{

			if (_errorFunc != null)
				pure.utils.memory.ListPool<string>.Release(_errorFunc);
			_errorFunc = null;
		}
    }
}
