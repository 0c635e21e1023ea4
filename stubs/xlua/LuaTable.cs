// xLua stand-in: LuaTable, a C# handle on a Lua table.
using System;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>this[key] (metamethods apply) as TValue; default when it is nil.</summary>
        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                translator.Push(L, key);
                if (LuaAPI.xlua_pgettable(L, -2) != 0) luaEnv.ThrowExceptionFromError(oldTop);
                try
                {
                    translator.Get(L, -1, out value);
                }
                finally
                {
                    LuaAPI.lua_settop(L, oldTop);
                }
            }
        }

        public TValue Get<TKey, TValue>(TKey key)
        {
            TValue v;
            Get(key, out v);
            return v;
        }

        public TValue Get<TValue>(string key)
        {
            TValue v;
            Get(key, out v);
            return v;
        }

        /// <summary>True when this[key] is not nil; value is then that value as TValue.</summary>
        public bool TryGet<TKey, TValue>(TKey key, out TValue value)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                translator.Push(L, key);
                if (LuaAPI.xlua_pgettable(L, -2) != 0) luaEnv.ThrowExceptionFromError(oldTop);
                try
                {
                    if (LuaAPI.lua_isnil(L, -1))
                    {
                        value = default(TValue);
                        return false;
                    }
                    translator.Get(L, -1, out value);
                    return true;
                }
                finally
                {
                    LuaAPI.lua_settop(L, oldTop);
                }
            }
        }

        public bool ContainsKey<TKey>(TKey key)
        {
            object v;
            return TryGet(key, out v);
        }

        /// <summary>this[key] = value (metamethods apply).</summary>
        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                translator.Push(L, key);
                translator.Push(L, value);
                if (LuaAPI.xlua_psettable(L, -3) != 0) luaEnv.ThrowExceptionFromError(oldTop);
                LuaAPI.lua_settop(L, oldTop);
            }
        }

        /// <summary>Calls action for each pair whose key and value fit TKey and TValue.</summary>
        public void ForEach<TKey, TValue>(Action<TKey, TValue> action)
        {
            var pairs = new List<KeyValuePair<TKey, TValue>>();
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.lua_pushnil(L);
                while (LuaAPI.lua_next(L, -2) != 0)
                {
                    if (translator.Assignable<TKey>(L, -2) && translator.Assignable<TValue>(L, -1))
                    {
                        TKey k;
                        TValue v;
                        translator.Get(L, -2, out k);
                        translator.Get(L, -1, out v);
                        pairs.Add(new KeyValuePair<TKey, TValue>(k, v));
                    }
                    LuaAPI.lua_pop(L, 1);
                }
                LuaAPI.lua_settop(L, oldTop);
            }
            // The callbacks run only after the traversal has ended, the stack is restored and the
            // state lock is released, so action can touch the table without disturbing lua_next.
            // xLua instead calls action inside the lua_next loop.
            foreach (var p in pairs)
            {
                action(p.Key, p.Value);
            }
        }

        /// <summary>The border of the table's sequence part (#t without __len).</summary>
        public int Length
        {
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    IntPtr L = luaEnv.L;
                    LuaAPI.lua_getref(L, luaReference);
                    int n = (int)LuaAPI.lua_objlen(L, -1);
                    LuaAPI.lua_pop(L, 1);
                    return n;
                }
            }
        }

        public override string ToString()
        {
            return "table :" + luaReference;
        }
    }
}
