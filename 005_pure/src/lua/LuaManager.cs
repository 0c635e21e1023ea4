/*
 * Owns the single XLua environment and the path from loading scripts to running the game. Init or
 * Reload build the environment and a require helper, ReadFile loads script data, Start runs Main,
 * the runners and the ticker, and Tick forwards frame time to the ticker. Every Lua lookup goes
 * through try_require, which returns defaults until create_env has built require_call.
 */
namespace pure.lua
{
    using pure.net.socket;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using utils.debug;
    using utils.fileTools;
    using XLua;

    public static partial class LuaManager
    {
        /// <summary>
        /// A Lua chunk that returns a one-argument function calling require, so C# can fetch any
        /// module through require_call.
        /// </summary>
        const string REQUIRE = "\r\nlocal function a (key)\r\n    return require(key) \r\nend \r\nreturn a \r\n";
        public const string EXT = ".lua";

        /// <summary>
        /// Source of script bytes for UnSafeReader; while it is null, every custom load returns -1.
        /// </summary>
        public static assetdb.Asset_Lua metaFile;

        public static LuaEnv luaState { get; private set; }

        public static Action levelLoaded { get; set; }
        public static Action onApplicationQuit { get; set; }
        public static Action onLuaEvnCreate { get; set; }

        /// <summary>
        /// Set by ReadFile when its reader finishes, and cleared at the start of Reload.
        /// </summary>
        public static bool inited { get; private set; } 

        static LuaFunction require_call;
        static LuaTicker s_ticker;

        /// <summary>
        /// Assigning the current instance does nothing; a new value disposes the previous ticker
        /// and calls Start on the new one, which throws if GameTicker or GameTicker.updateNow is
        /// missing.
        /// </summary>
        internal static LuaTicker ticker
        {
            get
            {
                return s_ticker;
            }
            set
            {
                if (LuaManager.s_ticker == value) return;
                if (s_ticker != null) s_ticker.Dispose();
                
                s_ticker = value;

                if(s_ticker != null)
                {
                    s_ticker.Start();
                }
            }
        }

        public static LuaEnv Initialize(this LuaEnv env)
        {
            add_custom_reader(env);
            return env;
        }

        static void add_custom_reader(LuaEnv env)
        {
            env.unsafeLoader = LuaBufferCollection.UnSafeReader;
        }

        /// <summary>
        /// onLuaEvnCreate runs after the LuaEnv exists but before Initialize installs the custom
        /// loader; require_call is built last, so it runs in the configured environment.
        /// </summary>
        static void create_env()
        {
            if (StaticLuaCallbacks.logger == null)
            {
                StaticLuaCallbacks.logger = new LuaLogger();
            }
            luaState = new LuaEnv();
            if (onLuaEvnCreate != null) onLuaEvnCreate();
            luaState.Initialize();

            require_call = luaState.DoString<LuaFunction>(REQUIRE);
        }

        public static void Init()
        {
            if (luaState == null)
            {
                create_env();
            }
        }

        static LuaReader s_reader;
        public static float readProgress { get { return s_reader == null ? 0 : s_reader.progress; } }
        /// <summary>
        /// Coroutine that polls a new LuaReader once per frame until isDone, then marks the manager
        /// inited; readProgress reports 0 again once the reader is dropped.
        /// </summary>
        public static IEnumerator ReadFile()
        {
            s_reader = new LuaReader();
            s_reader.Start();
            while (!s_reader.isDone) yield return null;
            s_reader = null;
            inited = true;
        }

        /// <summary>
        /// xserver must load or this throws; it receives the server mode as an integer before
        /// Main's main function runs, and Main's onLevelWasLoaded and onApplicationQuit are kept in
        /// the public callbacks.
        /// </summary>
        static void call_start()
        {
            using (var xserver = try_require<LuaTable>("xserver"))
            {
                if (xserver == null)
                {
                    throw new Exception("xserver.lua lost");
                }
                xserver.Set("mode", (int)LuaServer.serverMode);
            }
            using (var main = try_require<LuaTable>("Main"))
            {
                levelLoaded = main.Get<Action>("onLevelWasLoaded");
                onApplicationQuit = main.Get<Action>("onApplicationQuit");
                var start = main.Get<Action>("main");
                start();
            }
        }

        /// <summary>
        /// Registers an assembly with the XLua translator at most once, compared by reference, and
        /// is ignored while no environment exists.
        /// </summary>
        public static void Add(Assembly a)
        {
            if (luaState == null) return;
            var list = luaState.translator.assemblies;
            foreach (var t in list)
            {
                if (t == a) return;
            }
            list.Add(a);
        }

        /// <summary>
        /// Does nothing until Start has assigned a ticker, and again after Reload clears it.
        /// </summary>
        public static void Tick(double now)
        {
            if (s_ticker != null)
            {
                s_ticker.Tick(now);
            }
        }

        /// <summary>
        /// Order matters: Main runs, then each runner's Enter, then the ticker starts, and that
        /// step throws if GameTicker is missing; then LuaServer takes proxy_center and, in Server
        /// mode, connects.
        /// </summary>
        public static void Start()
        {
            call_start();
            foreach(var r in runners)
            {
                r.Enter();
            }
            ticker = new LuaTicker();
            LuaServer.Init();
            // Each new Lua state gets its own link to the game server.
            if (LuaServer.serverMode == ServerMode.Server)
            {
                var server = net.http.RemoteAssetSite.GameServer;
                if (server == null)
                {
                    GlobalLogger.Warn("[LuaServer] connect failed: no GameServer in the config");
                    return;
                }
                // GameServer must hold "host:port" with the port after the last colon, so
                // "host:7000" connects to host on port 7000; without a colon or an integer port,
                // Substring or int.Parse throws.
                var at = server.LastIndexOf(':');
                LuaServer.Connect(server.Substring(0, at), int.Parse(server.Substring(at + 1)));
            }
        }

        /// <summary>
        /// Disposes the ticker directly rather than through the setter, so no new ticker starts. It
        /// then waits one frame, drops the callbacks and the old LuaEnv reference, builds a new
        /// environment and re-reads the scripts; Start must run again before Tick does anything.
        /// </summary>
        public static IEnumerator Reload()
        {
            inited = false;
            if (s_ticker != null)
            {
                s_ticker.Dispose();
                s_ticker = null;
            }
            yield return null;
            levelLoaded = null;
            onApplicationQuit = null;
            luaState = null;
            create_env();
            LuaBufferCollection.Clear();
            var e = ReadFile();
            while (e.MoveNext()) yield return null;
            inited = true;
        }

        /// <summary>
        /// Returns default when require_call does not exist yet or the key is empty; keys ending in
        /// ".lua" are first mapped through GetLuaKey.
        /// </summary>
        static T try_require<T>(string key)
        {
            if (require_call == null)
            {
                return default(T);
            }
            if (string.IsNullOrEmpty(key)) return default(T);
            if (key.EndsWith(EXT))
            {
                key = GetLuaKey(key);
            }
            return require_call.Func<string, T>(key);
        }

        /// <summary>
        /// 辗转调用LuaManager 可能会失去类型检测
        /// </summary>
        public static T Require<T>(string key)
        {
            return try_require<T>(key);
        }
        /// <summary>
        /// endsWith ".lua" or without
        /// </summary>
        public static bool TryGet(string key, out LuaTable lua)
        {
            lua = try_require<LuaTable>(key);
            return lua != null;
        }

        /// <summary>
        /// A module that fails to load is passed over silently, while a missing function is logged;
        /// the function reference is disposed after the call.
        /// </summary>
        public static void Call(string lua, string funcName)
        {
            if (TryGet(lua, out LuaTable t))
            {
                var call = t.Get<LuaFunction>(funcName);
                if (call != null)
                {
                    call.Action();
                    call.Dispose();
                }
                else
                {
                    GlobalLogger.Error($"{lua}.{funcName} not found");
                }
            }
        }

        public static void Call<T>(string lua, string funcName, T arg)
        {
            if (TryGet(lua, out LuaTable t))
            {
                var call = t.Get<LuaFunction>(funcName);
                if (call != null)
                {
                    call.Action<T>(arg);
                    call.Dispose();
                }
                else
                {
                    GlobalLogger.Error($"{lua}.{funcName} not found");
                }
            }
        }
        /// <summary>
        /// Returns false for empty names or a module that does not load; otherwise it returns true
        /// with whatever table.Get yields for param, without checking that the field exists.
        /// </summary>
        public static bool TryGetValue<T>(string lua, string param, out T value)
        {
            if (string.IsNullOrEmpty(lua) || string.IsNullOrEmpty(param))
            {
                value = default(T);
                return false;
            }
            if (!TryGet(lua, out LuaTable table))
            {
                value = default(T);
                return false;
            }
            value = table.Get<T>(param);
            return true;
        }
        /// <summary>
        /// Null or empty input gives an empty string; names ending in ".lua" go through
        /// FileTools.GetFileName, and any other name is returned unchanged.
        /// </summary>
        public static string GetLuaKey(string file)
        {
            if (string.IsNullOrEmpty(file)) return string.Empty;
            if (file.EndsWith(EXT))
            {
                return FileTools.GetFileName(file);
            }
            return file;
        }

        public static LuaTable NewTable()
        {
            return luaState.NewTable();
        }

        /// <summary>
        /// If the table has a function under createFunc, calls it with no arguments and returns its
        /// result with true. Otherwise the module table itself comes back with false, so a false
        /// result still yields a usable instance.
        /// </summary>
        static bool try_create_instance(LuaTable tb, out LuaTable instance, string createFunc = "new")
        {
            if (tb == null)
            {
                instance = null;
                return false;
            }
            if (tb.TryGet<string, LuaFunction>(createFunc, out LuaFunction fun))
            {
                instance = fun.Func<LuaTable>();
                return true;
            }
            instance = tb;
            return false;
        }

        static bool try_cast_intance<T>(LuaTable tb, out T instance, string createFunc = "new")
        {
            if(try_create_instance(tb,out LuaTable t,createFunc))
            {
                instance = t.Cast<T>();
                return true;
            }
            {
                instance = tb.Cast<T>();
                return false;
            }
        }

        /// <summary>
        /// Throws when the module does not load; the return value only tells whether a constructor
        /// function was found.
        /// </summary>
        public static bool TryCreateInstance(string fileName, out LuaTable instance, string createFunc = "new")
        {
            var tb = try_require<LuaTable>(fileName);
            if (tb == null)
            {
                throw new Exception($"[{fileName}.lua] lost");
            }
            return try_create_instance(tb, out instance, createFunc);
        }

        public static bool TryCreateInstance<T>(string fileName, out T instance, string createFunc = "new")
        {
            if (!TryGet(fileName, out LuaTable tb))
            {
                throw new Exception($"[{fileName}.lua] lost");
            }
            return try_cast_intance<T>(tb, out instance, createFunc);
        }

        public static T Cast<T>(string fileName)
        {
            if (!TryGet(fileName, out LuaTable tb))
            {
                throw new Exception($"[{fileName}.lua] lost");
            }
            return tb.Cast<T>();
        }

        public static LuaFunction GetFunction(string fileName)
        {
            return Require<LuaFunction>(fileName);
        }

        /// <summary>
        /// Only runs Main's onApplicationQuit if Start stored it; the environment and ticker are
        /// left as they are.
        /// </summary>
        public static void Dispose()
        {
            if (onApplicationQuit != null) onApplicationQuit();
        }
    }
}
