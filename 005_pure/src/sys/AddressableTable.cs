/*
 * Chooses the asset database to load, captures error logs, looks up scene objects by id, and
 * merges baked lightmaps. VersionReader compares the version files in persistent and streaming
 * storage, then installs the database from the persistent copy or falls back to the streaming one.
 * ExceptionHandler_Dll takes log messages from any thread into a locked queue and drains it one
 * frame later on the main thread, writing each batch to an hourly file and/or a Lua function.
 * LightmapBake_Dll collects the lightmaps of every active instance into one global list and points
 * each renderer's lightmap index into it.
 */
using pure.assetdb;
using pure.cpp;
using pure.utils.fileTools;
using System;
using UnityEngine;

namespace pure.sys
{
    public class VersionReader
    {
        private static bool read_current_db(AssetStorge storage)
        {
            // Streaming storage reads from the stream-assets path and any other value uses the
            // persistent cache path. The branches below then pick the reader that matches the
            // storage.
            var path = storage == AssetStorge.Stream ? FileTools.streamAssetAssetsPath : FileTools.persistentCachePath;
            byte[] dbBuffer;
            // Both branches read and decompress "bundle.ver". A storage value other than Stream or
            // Persist, or a failed read, reaches the else branch and returns false.
            if (storage == AssetStorge.Stream && CppFileTools.ReadAsset(path, "bundle.ver", out var version_buf, CppFileReadMode.Decompress))
            {
                dbBuffer = version_buf;
            }
            else if (storage == AssetStorge.Persist && CppFileTools.ReadFile(path, "bundle.ver", out version_buf, CppFileReadMode.Decompress))
            {
                dbBuffer = version_buf;
            }
            else
            {
                return false;
            }
            // Maps Stream to StoragePath value 1 and everything else to 0, so the loaded database
            // records where its bundles live.
            var storagePath = (StoragePath)(storage == AssetStorge.Stream ? 1 : 0);

            // Parses the buffer into the version cache for this storage and installs the result as
            // the global AssetDB instance. The last successful call decides which database is
            // active.
            pure.assetdb.AssetDB.SetInstance(VersionGroup.GetCache(storage).ReadDB(dbBuffer, true).SetStorage(storagePath));
            return true;
        }
        public static void Read()
        {
            var stream = VersionGroup.GetCache(AssetStorge.Stream);
            var persist = VersionGroup.GetCache(AssetStorge.Persist);

            // If a version file is missing, that cache's `ver` keeps whatever state it already
            // had, so the comparison below uses those values.
            if (FileTools.ReadAsset(StoragePath.Persist, "version.ver", out var bytes))
                persist.ver.Read(bytes);

            if (FileTools.ReadAsset(StoragePath.Stream, "version.ver", out bytes))
                stream.ver.Read(bytes);

            // Only a strictly newer streaming version marks streaming as higher. For example,
            // stream 5 against persist 3 sets the flags, but 4 against 4 keeps the persistent
            // copy.
            if (stream.ver.version > persist.ver.version)
            {
                VersionGroup.higher |= (VersionHigher.kStream | VersionHigher.kRemote);
            }
            // The persistent database is tried only while kStream is not set, whether that flag
            // came from the comparison above or was already present. A failed persistent load also
            // falls through to the streaming database.
            if (((VersionGroup.higher & VersionHigher.kStream) != VersionHigher.kNone) || !read_current_db(AssetStorge.Persist))
            {
                read_current_db(AssetStorge.Stream);
                // The flags are set here as well, so a fallback caused only by an unreadable
                // persistent database also marks streaming and remote as higher.
                VersionGroup.higher |= (VersionHigher.kStream | VersionHigher.kRemote);
            }
        }
    }
}
namespace pure.scene
{
    using lua;
    using pure.utils.json;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using ticker;
    using utils;
    using utils.debug;
    using utils.fileTools;
    using utils.memory;
    using utils.task;
    using Object = UnityEngine.Object;

    public abstract class ExceptionHandler_Dll : MonoBehaviour
    {
        [Flags]
        public enum LogStorage
        {
            File = 1,
            Lua = 2,
        }
        public LogStorage logStorage = LogStorage.File;
        public int maxSameCount = 100;
        public string[] ignores = new string[0];
        private Queue<Slot> _queue = new Queue<Slot>();
        private readonly Dictionary<string, int> _history = new Dictionary<string, int>();
        private readonly StringBuilder _builder = new StringBuilder();
        private readonly StringBuilder _tools = new StringBuilder();
        private readonly JsonArray _lualog = new JsonArray();
        public static GetSceneInfoCallback sceneInfoRetriever;
        public static HotfixExceptionCallback hotfixCallback;
        private Coroutine _delay = null;
        XLua.LuaFunction _push_to_lua = null;
        XLua.LuaEnv _luaState;

        static Application.LogCallback s_logcallback;
        /// <summary>
        /// The add accessor removes the handler before adding it, so subscribing the same handler
        /// twice still invokes it only once per log.
        /// </summary>
        public static event Application.LogCallback logCallback
        {
            add
            {
                s_logcallback -= value;
                s_logcallback += value;
            }
            remove { s_logcallback -= value; }
        }
        /// <summary>
        /// Registered with Application.logMessageReceivedThreaded, so this can run on any thread.
        /// Every handler it forwards to must tolerate off-thread calls.
        /// </summary>
        public static void InvokeLog(string content, string stack, LogType type)
        {
            s_logcallback?.Invoke(content, stack, type);
        }
        /// <summary>
        /// Caches the Lua `push_log` function from the "error_center" module. The cache is rebuilt
        /// whenever LuaManager.luaState differs from the stored state, and it stays null when Lua
        /// storage is off or no state exists.
        /// </summary>
        void ensure_lua()
        {
            if ((logStorage & LogStorage.Lua) == 0) return;

            if (_push_to_lua != null && _luaState == LuaManager.luaState) return;

            _luaState = LuaManager.luaState;
            _push_to_lua = null;

            if (_luaState == null) return;

            var tb = LuaManager.Require<XLua.LuaTable>("error_center");
            _push_to_lua = tb.Get<XLua.LuaFunction>("push_log");
        }
        protected void Awake()
        {
            // With no storage flag set, the component never hooks into Unity logging and so does
            // nothing.
            if (logStorage != 0)
            {
                Application.logMessageReceivedThreaded += InvokeLog;
                logCallback += on_log;
            }
        }
        protected void OnDestroy()
        {
            if (logStorage != 0)
            {
                Application.logMessageReceivedThreaded -= InvokeLog;
            }
            logCallback -= on_log;
        }
        bool ignoreable(string content)
        {
            if (string.IsNullOrEmpty(content)) return true;

            foreach (var match in ignores)
            {
                if (content.Contains(match)) return true;
            }
            return false;
        }
        private void on_log(string condition, string trackBack, LogType type)
        {
            // Only errors, asserts and exceptions pass this filter. Empty messages and messages
            // containing any `ignores` substring are dropped.
            if (string.IsNullOrEmpty(condition) || type == LogType.Log || type == LogType.Warning || ignoreable(condition)) return;
            // When a hotfix callback is installed, it receives the log instead of the queue, so
            // nothing is written to the file or to Lua.
            if (hotfixCallback != null)
            {
                hotfixCallback(condition, trackBack, type);
                return;
            }
            // The lock is needed because on_log can run on a worker thread while flush_queue
            // drains the queue on the main thread.
            lock (_queue)
            {
                var slot = new Slot()
                {
                    time = SystemTime.timeStamp,
                    level = LogType.Assert == type ? 3 : (LogType.Error == type ? 2 : 4),
                    message = condition,
                    stackTrace = trackBack,
                    sceneInfo = fetch_scene_info()
                };
                _queue.Enqueue(slot);
            }
            // Only a main-thread log starts the delayed flush, and only one flush is pending at a
            // time. Entries queued from other threads wait for the next main-thread error or for
            // OnDisable.
            if (ThreadSystem.isMainThread && _delay == null)
            {
                _delay = StartCoroutine(handle_error());
            }
        }

        /// <summary>
        /// Waits one frame so that errors raised in the same frame are written as a single batch.
        /// _delay is cleared before flushing so that errors raised during the flush can schedule
        /// the next one.
        /// </summary>
        IEnumerator handle_error()
        {
            yield return null;
            _delay = null;
            flush_queue();
        }
        static string fetch_scene_info()
        {
            if (sceneInfoRetriever != null) return sceneInfoRetriever();

            return "<no scene info>";
        }

        /// <summary>
        /// Builds the text used both as the duplicate key and as the file body. It holds message,
        /// scene and stack but no time, so identical errors at different times count as the same
        /// entry.
        /// </summary>
        private static string get_content(Slot slot, StringBuilder sb)
        {
            sb.Clear();
            sb.AppendLine("[message]:" + slot.message);
            sb.AppendLine("[scene]:" + slot.sceneInfo);
            sb.AppendLine("[stack trace]:" + slot.stackTrace);
            return sb.ToString();
        }
        void flush_queue()
        {
            lock (_queue)
            {
                if (_queue.Count == 0) return;

                _builder.Clear();
                _lualog.Clear();

                ensure_lua();

                // True only when Lua storage is enabled and `push_log` was found. It decides
                // whether each entry is also converted to JSON.
                bool lua_have_so_much_memory_to_store_my_logs = _push_to_lua != null;

                while (_queue.Count > 0)
                {
                    Slot qslot = _queue.Dequeue();

                    string content = get_content(qslot, _tools);

                    // _history is never cleared, so the cap applies over the component's whole
                    // lifetime. With maxSameCount 100, the 101st identical entry and every later
                    // one are dropped from both the file and Lua.
                    if (_history.TryGetValue(content, out int count))
                    {
                        _history[content] = count + 1;
                    }
                    else
                    {
                        _history[content] = 1;
                    }
                    if (_history[content] <= maxSameCount)
                    {
                        if ((logStorage & LogStorage.File) != 0)
                        {
                            _builder.AppendLine("[time]:" + qslot.time.FromStamp().ToString(CultureInfo.InvariantCulture));
                            _builder.AppendLine("[type]:" + qslot.level);
                            _builder.AppendLine(content);
                            _builder.AppendLine("-------------------------------------");
                        }

                        if (lua_have_so_much_memory_to_store_my_logs)
                        {
                            var json = qslot.ToJson();
                            _lualog.Add(json);
                        }
                    }
                }
                if (_builder.Length > 0)
                {
                    write_file(_builder.ToString());
                }
                // The whole batch goes to Lua as a single array in one call.
                if ((_lualog.Count > 0) & lua_have_so_much_memory_to_store_my_logs)
                {
                    _push_to_lua.Action(_lualog.ToLua());
                }
                _builder.Clear();
                _lualog.Clear();
            }
        }
        /// <summary>
        /// Appends to one file per local hour, named year_month_day and hour, under the runtime
        /// path's error folder. The directory is created on first use.
        /// </summary>
        static void write_file(string content)
        {
            var tar = $"{DateTime.Now.ToString("yyyy_MM_dd HH")}";
            var path = $"{FileTools.persistentRuntimePath}error/{tar}.log";
            var dir = Path.GetDirectoryName(path);
            if (string.IsNullOrEmpty(dir))
                return;

            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

            File.AppendAllText(path, content);
        }
        /// <summary>
        /// Writes out queued entries synchronously before stopping the coroutine, and resets _delay
        /// so that the next enable can schedule flushes again.
        /// </summary>
        protected void OnDisable()
        {
            flush_queue();
            StopAllCoroutines();
            _delay = null;
        }
        class Slot
        {
            internal string message;
            internal string stackTrace;
            internal string sceneInfo;
            internal long time;
            internal int level;

            /// <summary>
            /// Scene info and stack are joined into the single stackTrace field, separated by CRLF.
            /// </summary>
            internal JsonObject ToJson()
            {
                return new JsonObject()
                {
                    ["message"] = message,
                    ["stackTrace"] = $"[scene]:{sceneInfo}\r\n[stack]:{stackTrace}",
                    ["time"] = time,
                    ["level"] = level
                };
            }
        }
    }

    /// <summary>
    /// The component also runs in edit mode, so it registers with GameObjectUtils outside play mode
    /// too.
    /// </summary>
    [UnityEngine.ExecuteInEditMode]
    public abstract class InstanceIdCollection_Dll : MonoBehaviour
    {
        [HideInInspector]
        [SerializeField]
        InstancePair[] _list = new InstancePair[0];

        [Serializable]
        class InstancePair
        {
            [SerializeField]
            public int id;

            [SerializeField]
            public Object obj;
        }

        Dictionary<int, Object> _runtime;

        protected void OnEnable()
        {
            GameObjectUtils.Add(this);
        }

        internal bool TryGet<T>(int id, out T obj)
    where T : Object
        {
            return dictionary_search(id, out obj);
        }
        /// <summary>
        /// Builds the id-to-object map on the first lookup and never rebuilds it afterwards.
        /// Entries whose object is null or destroyed are skipped, and for a duplicate id the first
        /// entry wins.
        /// </summary>
        bool dictionary_search<T>(int id, out T obj) where T : UnityEngine.Object
        {
            #region sceneId
            if (_runtime == null)
            {
                _runtime = new Dictionary<int, Object>(_list.Length);
                for (int i = 0; i < _list.Length; i++)
                {
                    var pid = _list[i].id;
                    var uobj = _list[i].obj;
                    if (uobj && !_runtime.ContainsKey(pid))
                    {
                        _runtime.Add(pid, uobj);
                    }
                }
            }
            if ((_runtime.TryGetValue(id, out var obj_id)))
            {
                // A stored object of a different type yields null through `as`. The return relies
                // on Unity's bool conversion, so a destroyed object also returns false.
                obj = obj_id as T;
                return obj;
            }
            #endregion
            obj = default(T);
            return false;
        }

        protected void OnDestroy()
        {
            GameObjectUtils.Remove(this);
        }
    }

    public abstract class LightmapBake_Dll : MonoBehaviour
    {
        [Serializable]
        public class LightInfo
        {
            public int lightmapIndex;
            public Vector4 lightmapScaleOffset;
            public MeshRenderer renderer;
            [System.NonSerialized]
            Texture2D _lightmap;

            /// <summary>
            /// Resolves the index against this component's own lightmap array. An out-of-range
            /// index leaves _lightmap unset.
            /// </summary>
            internal void SetLight(Texture2D[] lm)
            {
                if (lightmapIndex >= 0 && lightmapIndex < lm.Length)
                    _lightmap = lm[lightmapIndex];
            }

            /// <summary>
            /// Replaces the per-component index with the texture's position in the merged global
            /// list. If the texture is absent from that list, IndexOf gives -1.
            /// </summary>
            internal void Update(List<Texture2D> lightmaps)
            {
                if (renderer)
                {
                    renderer.lightmapIndex = lightmaps.IndexOf(_lightmap);
                }
            }
        }

        /// <summary>
        /// Shared by all instances, so that one pending rebuild covers every component.
        /// </summary>
        static CoroutineTask delay = null;

        [SerializeField]
        Texture2D[] _lightmaps;
        [SerializeField]
        LightInfo[] _lightInfos = new LightInfo[0];

        public int numLightmaps
        {
            get
            {
                if (_lightmaps == null)
                {
                    return 0;
                }
                else
                    return _lightmaps.Length;
            }
        }
        /// <summary>
        /// Several calls before the coroutine runs collapse into a single rebuild.
        /// </summary>
        public static void UpdateLightmapSetting()
        {
            if (delay == null)
            {
                delay = CoroutineTask.StartCoroutine(do_update());
            }
        }
        /// <summary>
        /// Only resolves textures. The renderers are not updated until do_update runs.
        /// </summary>
        public void Awake()
        {
            if (_lightInfos != null)
                for (int i = 0; i < _lightInfos.Length; i++)
                {
                    _lightInfos[i].SetLight(_lightmaps);
                }
        }
        void UpdateLightInfo(List<Texture2D> lightmaps)
        {
            for (int i = 0; i < _lightInfos.Length; i++)
            {
                _lightInfos[i].Update(lightmaps);
            }
        }
        /// <summary>
        /// Example: component A holds [a,b] and B holds [b,c], which merge to [a,b,c]. A renderer
        /// in B with index 1 resolves to c and gets global index 2.
        /// </summary>
        static IEnumerator do_update()
        {
            yield return null;
            using (var vo = new RecycleListVO<Texture2D>())
            {
                var list = vo.list;
                try
                {
                    // FindObjectsOfType only returns active objects, so lightmaps of inactive
                    // components are left out of the merged list.
                    var finds = Object.FindObjectsOfType<LightmapBake_Dll>();
                    for (int i = 0; i < finds.Length; i++)
                    {
                        foreach (var lm in finds[i]._lightmaps)
                        {
                            // Keeps the first occurrence, so each texture's global index follows
                            // the order in which it was found.
                            if (!list.Contains(lm))
                            {
                                list.Add(lm);
                            }
                        }
                    }
                    var data = new LightmapData[list.Count];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = new LightmapData()
                        {
                            lightmapColor = list[i],
                        };
                    }
                    // The global lightmaps are replaced before any renderer is re-pointed, so that
                    // the new indices refer to this array.
                    LightmapSettings.lightmaps = data;
                    for (int i = 0; i < finds.Length; i++)
                    {
                        finds[i].UpdateLightInfo(list);
                    }
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
                finally
                {
                    // The flag is reset in finally, so a failed rebuild still lets the next
                    // UpdateLightmapSetting call start a new one.
                    delay = null;
                }
            }
        }
    }
}
