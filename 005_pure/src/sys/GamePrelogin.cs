/*
 * Runs the pre-login update sequence as a coroutine. It loads local records from the persistent
 * cache directory, asks the native layer for SDK info and loads configuration. When hot loading is
 * on, it runs the version, bar, asset-database and assembly tasks in that order, then writes the
 * updated record and version files. The tasks share state through this object, such as caches,
 * remoteVer and remoteDB, and at the end the caches are handed to HotfixDll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using pure.assetdb;
using pure.cpp;
using pure.native;
using pure.net.http;
using pure.utils.json;
using pure.utils.mathTools;
using UnityEngine;
using Object = UnityEngine.Object;

namespace pure.sys
{
    public class GamePrelogin
    {
        /// <summary>
        /// Strips one trailing slash so that the file paths below can be joined with '/' without
        /// doubling it.
        /// </summary>
        private static string root_dir
        {
            get
            {
                var s = utils.fileTools.FileTools.persistentCachePath;

                if (s.EndsWith("/"))
                {
                    s = s.Substring(0, s.Length - 1);
                }

                return s;
            }
        }

        /// <summary>
        /// These paths are fixed when the type initializes, using the cache path at that moment.
        /// </summary>
        internal static readonly string asmVersionFile = root_dir + "/assembly_verion.ver";
        internal static readonly string asmRecordFile = root_dir + "/assembly_record.ver";
        internal static readonly string aotVersionFile = root_dir + "/aot_version.ver";
        internal static readonly string cacheRoot = root_dir;

        /// <summary>
        /// Writes the fixed version value 2 into the AOT version file on every Start.
        /// </summary>
        void write_aot_version()
        {
            JsonObject jo = new JsonObject();
            jo["version"] = 2;
            WriteJson(aotVersionFile, jo);
        }

        /// <summary>
        /// A missing or unreadable file leaves localVer as it was.
        /// </summary>
        void read_asm_version()
        {
            byte[] buffer;

            if (!utils.fileTools.FileTools.ReadFile(asmVersionFile, out buffer))
            {
                return;
            }

            localVer.Read(buffer);
        }

        /// <summary>
        /// Later entries with the same id replace earlier ones, so the last record for an id wins.
        /// </summary>
        void read_asm_record()
        {
            if (!File.Exists(asmRecordFile))
            {
                return;
            }

            var json = Json.Parse(File.ReadAllText(asmRecordFile)) as JsonArray;

            if (json == null)
                return;
            for (int i = 0; i < json.Count; i++)
            {
                var jo = json[i];
                var c = new AssemblyCache();
                c.FromJson(jo);
                if (!caches.ContainsKey(c.id))
                {
                    caches.Add(c.id, c);
                }
                else
                {
                    caches[c.id] = c;
                }
            }
        }

        public string hotfixBar;
        public string hotfixPrefab;
        public GameObject root;

        readonly internal Dictionary<string, AssemblyCache> caches = new Dictionary<string, AssemblyCache>();
        internal VersionData localVer;
        internal VersionData remoteVer;
        internal bool remoteHigh;
        internal JsonNode sdkInfo;
        internal AssetDB remoteDB;
        internal GameObject go;
        internal ui.IValueField<float> bar;
        private bool _error;
        private static readonly INativeInterface inst = new NativeAndroid();

        /// <summary>
        /// Order matters. The local record is read before run_task so caches already holds it when
        /// Prelogin_LoadAssembly compares versions. NativeManager.native is set before get_sdk
        /// sends its form.
        /// </summary>
        public IEnumerator Start()
        {
            write_aot_version();
            read_asm_version();
            read_asm_record();
            NativeManager.native = inst;
            var itor = run_task();
            while (itor.MoveNext())
            {
                yield return null;
            }

            // Reached only when the sequence ends normally, because a failing task leaves run_task
            // suspended forever.
            if (go)
            {
                Object.DestroyImmediate(go);
            }

            // HotfixDll.Load uses these records to choose the persisted copy of each assembly;
            // without a record it reads from streaming assets.
            HotfixDll.caches = caches;
        }

        IEnumerator run_task()
        {
            var itor = get_sdk();
            while (itor.MoveNext())
            {
                yield return null;
            }

            if (_error)
            {
                yield break;
            }

            var loadconfig = new Prelogin_LoadConfig {entity = this};
            itor = loadconfig.Start();
            while (itor.MoveNext())
            {
                yield return null;
            }

            if (loadconfig.error)
            {
                utils.debug.GlobalLogger.Error(loadconfig.errmsg);
                // On a config error the coroutine yields forever, holding the game at this step.
                while (true)
                {
                    yield return null;
                }
            }

            // Without hot loading, the sequence stops here and no record is written.
            if (!AssetUtils.hotloadAsset)
                yield break;
            itor = run_task(
                            new PreloginTask[]
                                {
                                    new Prelogin_LoadVersion(),

                                    new Prelogin_LoadBar(),
                                });
            while (itor.MoveNext())
            {
                yield return null;
            }

            // Stops without downloading anything when a task failed or remoteHigh is false.
            if (_error || !remoteHigh)
            {
                yield break;
            }

            itor = run_task(
                            new PreloginTask[]
                                {
                                    new Prelogin_LoadAssetDB(),
                                    new Prelogin_LoadAssembly(),
                                });
            while (itor.MoveNext())
            {
                yield return null;
            }

            // Reached only after both download tasks finish without error, since a failing task
            // never returns from run_task.
            write_record();
        }

        IEnumerator get_sdk()
        {
            var form = new NativeForm_Prelogin();
            NativeManager.Send(form);
            while (!form.isDone)
            {
                yield return null;
            }

            // A null reply throws, and the exception passes out through run_task and Start.
            sdkInfo = form.response;
            if (sdkInfo == null)
            {
                throw new Exception("get sdk info fail");
            }
        }

        /// <summary>
        /// Runs the tasks one after another on this entity and pushes each task's progress to bar
        /// every frame. On the first error it logs the task and its message, then yields forever,
        /// so later tasks never start.
        /// </summary>
        IEnumerator run_task(IReadOnlyList<PreloginTask> tasks)
        {
            for (var i = 0; i < tasks.Count; i++)
            {
                PreloginTask t = tasks[i];
                t.entity = this;
                var itor = t.Start();
                while (itor.MoveNext())
                {
                    if (bar != null)
                    {
                        bar.SetValue(t.progress);
                    }

                    yield return null;
                }

                if (t.error)
                {
                    _error = true;
                    utils.debug.GlobalLogger.Error(string.Format("{0} error: {1}", t, t.errmsg));
                    while (true)
                    {
                        yield return null;
                    }
                }
            }
        }

        void write_record()
        {
            // Rewrites the record file from the whole cache map, then stores the remote version as
            // the new local version.
            var ja = new JsonArray();
            foreach (var cache in caches)
            {
                var a = cache.Value;
                ja.Add(a.ToJson());
            }

            WriteJson(asmRecordFile, ja);
            WriteBuffer(asmVersionFile, remoteVer.ToBuffer());
        }

        /// <summary>
        /// Throws when the path has no directory part; otherwise it creates the directory if it
        /// does not exist yet.
        /// </summary>
        static void make_directory(string file)
        {
            var dir = Path.GetDirectoryName(file);
            if (string.IsNullOrEmpty(dir))
            {
                throw new Exception(string.Format("{0} has no directory", file));
            }

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        internal void WriteBuffer(string file, byte[] buffer)
        {
            make_directory(file);
            File.WriteAllBytes(file, buffer);
        }

        internal void WriteJson(string file, JsonNode jo)
        {
            make_directory(file);
            File.WriteAllText(file, jo.ToString(4));
        }
    }

    public class NativeForm_Prelogin : NativeForm
    {
        public override NativeFormType formType
        {
            get { return NativeFormType.Get; }
        }

        public override string method
        {
            get { return "requestStart"; }
        }

        /// <summary>
        /// Builds the request as JSON with the method name and this form's guid.
        /// </summary>
        public override void Send()
        {
            JsonObject jo = new JsonObject();

            jo.Add("method", method);
            jo.Add("guid", guid);

            NativeManager.CallOrSimulate(jo);
        }

        public JsonNode response;

        /// <summary>
        /// response is assigned before isDone, so get_sdk finds the reply as soon as it stops
        /// polling.
        /// </summary>
        public override void OnReply(JsonNode o)
        {
            response = o;
            RemoteAssetSite.ParseSkdInfo(o);
            isDone = true;
        }
    }
}
