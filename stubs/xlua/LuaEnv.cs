// xLua stand-in: LuaEnv, one Lua 5.4 state (KeraLua's native library) with its translator, the
// Lua-side helpers the translator and wraps rely on, require loaders and error handling.
using System;
using System.Collections.Generic;
using System.Text;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        /// <summary>Reads the script at filepath (which it may rewrite, e.g. to the real path used in
        /// messages) or returns null when it has none.</summary>
        public delegate byte[] CustomLoader(ref string filepath);

        /// <summary>Creates the translator of each new environment; null gives a plain ObjectTranslator.</summary>
        public static Func<LuaEnv, RealStatePtr, ObjectTranslator> CustomObjectPool { get; set; }

        static readonly List<Action<LuaEnv, ObjectTranslator>> s_initers = new List<Action<LuaEnv, ObjectTranslator>>();

        /// <summary>Runs initer for every LuaEnv created from now on.</summary>
        public static void AddIniter(Action<LuaEnv, ObjectTranslator> initer)
        {
            lock (s_initers)
            {
                s_initers.Add(initer);
            }
        }

        public readonly object luaEnvLock = new object();
        public IntPtr L;
        public IntPtr rawL;
        public ObjectTranslator translator;
        public int errorFuncRef;
        /// <summary>Loads the chunk of a module by name onto the stack and returns 1, or returns
        /// anything else when it has none (luaL_error's result raises the error it holds).</summary>
        public Func<IntPtr, string, int> unsafeLoader;

        readonly KeraLua.Lua state;
        readonly List<CustomLoader> customLoaders = new List<CustomLoader>();
        readonly Queue<int> refsToRelease = new Queue<int>();
        LuaTable _G;
        bool disposed;

        const string BOOT = @"
local ERR = ...
local select, error, type, rawget, rawset, rawequal, setmetatable, tostring = select, error, type, rawget, rawset, rawequal, setmetatable, tostring
local H = {}
local function pass(...)
    if rawequal((...), ERR) then error((select(2, ...)), 0) end
    return ...
end
function H.wrap(f)
    return function(...) return pass(f(...)) end
end
function H.gettable(t, k) return t[k] end
function H.settable(t, k, v) t[k] = v end
function H.errfunc(e)
    if type(e) == 'string' then return debug.traceback(e, 2) end
    return e
end
-- __index of a wrapped type: methods, getters, indexers, then the base type
function H.make_index(methods, getters, csindexer, arrayindexer, tid, base_index)
    local base
    return function(obj, k)
        local v = methods[k]
        if v ~= nil then return v end
        local g = getters[k]
        if g ~= nil then return g(obj) end
        if arrayindexer ~= nil and type(k) == 'number' then return arrayindexer(obj, k) end
        if csindexer ~= nil then
            local ok, r = csindexer(obj, k)
            if ok then return r end
        end
        if base == nil then base = base_index(tid) end
        if base then return base(obj, k) end
        return nil
    end
end
function H.make_newindex(setters, csnewindexer, arraynewindexer, tid, base_newindex)
    local base
    return function(obj, k, v)
        local s = setters[k]
        if s ~= nil then return s(obj, v) end
        if arraynewindexer ~= nil and type(k) == 'number' then return arraynewindexer(obj, k, v) end
        if csnewindexer ~= nil and csnewindexer(obj, k, v) then return end
        if base == nil then base = base_newindex(tid) end
        if base then return base(obj, k, v) end
        error('cannot set ' .. tostring(k) .. ' on ' .. tostring(obj), 2)
    end
end
-- class tables: static getters/setters, then nested types
function H.make_cls_index(getters, name, import_type)
    return function(cls, k)
        local g = getters[k]
        if g ~= nil then return g() end
        if type(k) == 'string' then
            local c = import_type(name .. '.' .. k)
            if c ~= nil then rawset(cls, k, c) end
            return c
        end
        return nil
    end
end
function H.make_cls_newindex(setters, name)
    return function(cls, k, v)
        local s = setters[k]
        if s ~= nil then return s(v) end
        error('cannot set ' .. tostring(k) .. ' on ' .. name, 2)
    end
end
function H.setup(import_type, log, logwarn, searcher)
    local function ns(path)
        return setmetatable({}, { __index = function(t, k)
            if type(k) ~= 'string' then return nil end
            local full = path and (path .. '.' .. k) or k
            local v = import_type(full)
            if v == nil then v = ns(full) end
            rawset(t, k, v)
            return v
        end })
    end
    CS = ns(nil)
    typeof = function(t) return t.UnderlyingSystemType end
    print = function(...)
        local n, t = select('#', ...), {}
        for i = 1, n do t[i] = tostring((select(i, ...))) end
        log(table.concat(t, '\t'))
    end
    warn = function(...) logwarn(table.concat({ ... })) end
    table.insert(package.searchers, 2, searcher)
end
return H
";

        public LuaEnv()
        {
            state = new KeraLua.Lua();
            L = rawL = state.Handle;
            lock (luaEnvLock)
            {
                var factory = CustomObjectPool;
                translator = factory != null ? factory(this, rawL) : new ObjectTranslator(this, rawL);
                ObjectTranslatorPool.Instance.Add(rawL, translator);
                boot();
            }
            Action<LuaEnv, ObjectTranslator>[] initers;
            lock (s_initers)
            {
                initers = s_initers.ToArray();
            }
            foreach (var init in initers)
            {
                init(this, translator);
            }
        }

        void boot()
        {
            LuaAPI.lua_createtable(L, 0, 0);
            LuaAPI.lua_pushvalue(L, -1);
            setregistry("xlua_error_marker");
            var code = Encoding.UTF8.GetBytes(BOOT);
            if (LuaAPI.xluaL_loadbuffer(L, code, code.Length, "=xlua_boot") != 0) throw new LuaException(LuaAPI.lua_tostring(L, -1));
            LuaAPI.lua_insert(L, -2);
            if (LuaAPI.lua_pcall(L, 1, 1, 0) != 0) throw new LuaException(LuaAPI.lua_tostring(L, -1));
            foreach (var name in new[] { "wrap", "gettable", "settable", "make_index", "make_newindex", "make_cls_index", "make_cls_newindex" })
            {
                LuaAPI.xlua_pushasciistring(L, name);
                LuaAPI.lua_rawget(L, -2);
                setregistry("xlua_" + name);
            }
            LuaAPI.xlua_pushasciistring(L, "errfunc");
            LuaAPI.lua_rawget(L, -2);
            errorFuncRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            foreach (var f in new KeyValuePair<string, lua_CSFunction>[] {
                new KeyValuePair<string, lua_CSFunction>("xlua_gc", StaticLuaCallbacks.LuaGC),
                new KeyValuePair<string, lua_CSFunction>("xlua_tostring", StaticLuaCallbacks.ToString),
                new KeyValuePair<string, lua_CSFunction>("xlua_base_index", StaticLuaCallbacks.BaseIndex),
                new KeyValuePair<string, lua_CSFunction>("xlua_base_newindex", StaticLuaCallbacks.BaseNewIndex),
                new KeyValuePair<string, lua_CSFunction>("xlua_import_type", StaticLuaCallbacks.ImportType) })
            {
                LuaAPI.lua_pushstdcallcfunction(L, f.Value);
                setregistry(f.Key);
            }
            LuaAPI.xlua_pushasciistring(L, "setup");
            LuaAPI.lua_rawget(L, -2);
            LuaAPI.lua_getregistryfield(L, "xlua_import_type");
            LuaAPI.lua_pushstdcallcfunction(L, StaticLuaCallbacks.Print);
            LuaAPI.lua_pushstdcallcfunction(L, StaticLuaCallbacks.Warn);
            LuaAPI.lua_pushstdcallcfunction(L, StaticLuaCallbacks.Searcher);
            if (LuaAPI.lua_pcall(L, 4, 0, 0) != 0) throw new LuaException(LuaAPI.lua_tostring(L, -1));
            LuaAPI.lua_pop(L, 1);
        }

        void setregistry(string key)
        {
            LuaAPI.xlua_pushasciistring(L, key);
            LuaAPI.lua_insert(L, -2);
            LuaAPI.lua_rawset(L, LuaIndexes.LUA_REGISTRYINDEX);
        }

        public LuaTable Global
        {
            get
            {
                if (_G == null)
                {
                    lock (luaEnvLock)
                    {
                        LuaAPI.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, 2);
                        _G = new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), this);
                    }
                }
                return _G;
            }
        }

        /// <summary>Runs chunk and returns all its results (null when there are none).</summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            lock (luaEnvLock)
            {
                int oldTop = LuaAPI.lua_gettop(L);
                int errFunc = load(Encoding.UTF8.GetBytes(chunk), chunkName, env);
                if (LuaAPI.lua_pcall(L, 0, LuaAPI.LUA_MULTRET, errFunc) != 0) ThrowExceptionFromError(oldTop);
                object[] ret = translator.popValues(L, errFunc);
                LuaAPI.lua_settop(L, oldTop);
                return ret;
            }
        }

        /// <summary>Runs chunk and returns its first result as T.</summary>
        public T DoString<T>(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            lock (luaEnvLock)
            {
                int oldTop = LuaAPI.lua_gettop(L);
                int errFunc = load(Encoding.UTF8.GetBytes(chunk), chunkName, env);
                if (LuaAPI.lua_pcall(L, 0, 1, errFunc) != 0) ThrowExceptionFromError(oldTop);
                T ret;
                translator.Get(L, -1, out ret);
                LuaAPI.lua_settop(L, oldTop);
                return ret;
            }
        }

        /// <summary>require(module) as T; a missing module raises a LuaException.</summary>
        public T Require<T>(string module)
        {
            lock (luaEnvLock)
            {
                int oldTop = LuaAPI.lua_gettop(L);
                int errFunc = load(Encoding.UTF8.GetBytes("return require(...)"), "require", null);
                LuaAPI.lua_pushstring(L, module);
                if (LuaAPI.lua_pcall(L, 1, 1, errFunc) != 0) ThrowExceptionFromError(oldTop);
                T ret;
                translator.Get(L, -1, out ret);
                LuaAPI.lua_settop(L, oldTop);
                return ret;
            }
        }

        /// <summary>Pushes the error handler and the loaded chunk; returns the handler's index.</summary>
        int load(byte[] chunk, string chunkName, LuaTable env)
        {
            int oldTop = LuaAPI.lua_gettop(L);
            int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
            if (LuaAPI.xluaL_loadbuffer(L, chunk, chunk.Length, chunkName) != 0) ThrowExceptionFromError(oldTop);
            if (env != null)
            {
                env.push(L);
                LuaAPI.lua_setenv(L, -2);
            }
            return errFunc;
        }

        public LuaTable NewTable()
        {
            lock (luaEnvLock)
            {
                LuaAPI.lua_createtable(L, 0, 0);
                return new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), this);
            }
        }

        public void AddLoader(CustomLoader loader)
        {
            customLoaders.Add(loader);
        }

        /// <summary>Finds the chunk for a require of name: custom loaders first, then unsafeLoader.
        /// Returns 1 with the chunk pushed, 0 when there is none, or luaL_error's result.</summary>
        internal int LoadModule(IntPtr L, string name)
        {
            foreach (var loader in customLoaders)
            {
                string path = name;
                byte[] bytes = loader(ref path);
                if (bytes == null) continue;
                if (LuaAPI.xluaL_loadbuffer(L, bytes, bytes.Length, "@" + path) != 0)
                {
                    return LuaAPI.luaL_error(L, string.Format("error loading module {0} from CustomLoader, {1}", name, LuaAPI.lua_tostring(L, -1)));
                }
                return 1;
            }
            if (unsafeLoader != null)
            {
                int r = unsafeLoader(L, name);
                if (r == 1 || r == Lua.ERROR_RESULT) return r;
            }
            return 0;
        }

        /// <summary>Raises the error on top of the stack as a LuaException after restoring the stack
        /// to oldTop.</summary>
        public void ThrowExceptionFromError(int oldTop)
        {
            object err = translator.GetObject(L, -1, typeof(object));
            LuaAPI.lua_settop(L, oldTop);
            var e = err as Exception;
            if (e != null) throw e;
            throw new LuaException(err == null ? "unknown lua error" : err.ToString());
        }

        /// <summary>Called from finalizers (any thread): the reference is released at the next Tick.</summary>
        internal void equeueGCAction(int reference)
        {
            lock (refsToRelease)
            {
                refsToRelease.Enqueue(reference);
            }
        }

        /// <summary>Releases the references of LuaBase objects collected by the .NET GC.</summary>
        public void Tick()
        {
            lock (luaEnvLock)
            {
                if (disposed) return;
                lock (refsToRelease)
                {
                    while (refsToRelease.Count > 0)
                    {
                        LuaAPI.lua_unref(L, refsToRelease.Dequeue());
                    }
                }
                translator.releaseDeadBridges();
            }
        }

        internal bool isDisposed
        {
            get { return disposed; }
        }

        public void Dispose()
        {
            lock (luaEnvLock)
            {
                // Closes the state right away, with only the cached global table released first.
                // xLua's LuaEnv.Dispose first runs Tick. It then throws InvalidOperationException
                // while C# delegates bound to Lua functions are still alive, and this stub makes
                // neither step.
                if (disposed) return;
                if (_G != null) _G.Dispose();
                disposed = true;
                state.Close();
                ObjectTranslatorPool.Instance.Remove(rawL);
                L = rawL = IntPtr.Zero;
            }
        }
    }
}
