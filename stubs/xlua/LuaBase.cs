// xLua stand-in: LuaBase, a C# handle on a Lua value held by a registry reference.
using System;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public abstract class LuaBase : IDisposable
    {
        protected bool disposed;
        public readonly int luaReference;
        public readonly LuaEnv luaEnv;

        public LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        ~LuaBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>Releases the reference: at once when called in code, at the environment's next
        /// Tick when the finalizer calls it.</summary>
        public virtual void Dispose(bool disposeManagedResources)
        {
            if (disposed) return;
            disposed = true;
            if (luaEnv != null && !luaEnv.isDisposed)
            {
                if (disposeManagedResources)
                {
                    lock (luaEnv.luaEnvLock)
                    {
                        if (!luaEnv.isDisposed) LuaAPI.lua_unref(luaEnv.L, luaReference);
                    }
                }
                else
                {
                    luaEnv.equeueGCAction(luaReference);
                }
            }
            DisposeSelf();
        }

        /// <summary>Lets a subclass release what it holds besides the reference.</summary>
        protected virtual void DisposeSelf()
        {
        }

        /// <summary>The value as T, as the translator makes it: a delegate of a function, an
        /// interface of a table through its registered bridge.</summary>
        public T Cast<T>()
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                LuaAPI.lua_getref(L, luaReference);
                T ret;
                luaEnv.translator.Get(L, -1, out ret);
                LuaAPI.lua_pop(L, 1);
                return ret;
            }
        }

        /// <summary>Two references to the same Lua value (raw equality) in the same environment are
        /// equal; a released one equals only itself.</summary>
        public override bool Equals(object o)
        {
            LuaBase other = o as LuaBase;
            if (other == null || other.luaEnv != luaEnv) return false;
            if (other == this) return true;
            lock (luaEnv.luaEnvLock)
            {
                if (disposed || other.disposed || luaEnv.isDisposed) return false;
                IntPtr L = luaEnv.L;
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.lua_getref(L, other.luaReference);
                bool eq = LuaAPI.lua_rawequal(L, -1, -2) != 0;
                LuaAPI.lua_pop(L, 2);
                return eq;
            }
        }

        /// <summary>The referenced value's address (a string's text), alike for equal references.</summary>
        public override int GetHashCode()
        {
            lock (luaEnv.luaEnvLock)
            {
                if (disposed || luaEnv.isDisposed) return base.GetHashCode();
                IntPtr L = luaEnv.L;
                LuaAPI.lua_getref(L, luaReference);
                int hash = LuaAPI.lua_type(L, -1) == LuaTypes.LUA_TSTRING ? LuaAPI.lua_tostring(L, -1).GetHashCode() : LuaAPI.lua_topointer(L, -1).GetHashCode();
                LuaAPI.lua_pop(L, 1);
                return hash;
            }
        }

        internal virtual void push(IntPtr L)
        {
            LuaAPI.lua_getref(L, luaReference);
        }
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }
}
