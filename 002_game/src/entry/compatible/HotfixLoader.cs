/*
 * Runs the hotfix check at startup. It loads the saved records and the local version, runs phase
 * one, and runs phase two only when the remote version is newer and nothing failed. Afterwards it
 * removes the progress UI and saves the records and the remote version. When any file was
 * re-downloaded, it also patches the local asset database and shows the reboot panel. Its fields
 * carry the state that the load tasks read and write.
 */
using pure.assetdb;
using pure.utils.json;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.ui;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using game.entry.utils;
using System.Collections;
using pure.net.http;
using pure.utils.debug;
using pure.utils.task;
using game.mediator;
using pure.utils.fileTools;

namespace game.entry.compatible
{
    /// <summary>
    /// One downloaded hotfix file; the hash is stored in JSON as its string form and parsed back
    /// with HashCode.Parse.
    /// </summary>
    class HotfixRecord
    {
        internal string id;
        internal long version;
        internal HashCode hash;
        internal long fileSize;

        internal void FromJson(JsonNode jo)
        {
            id = (string)jo["id"];
            var s = (string)jo["hash"];
            hash = HashCode.Parse(s);
            version = (long)jo["version"];
            fileSize = (long)jo["fileSize"];
        }

        internal JsonNode ToJson()
        {
            JsonNode jo = new JsonObject()
            {
                { "id", id },
                { "hash", hash.ToString() },
                { "version", version },
                { "fileSize", fileSize },
            };
            return jo;
        }
    }

    class HotfixLoader
    {
        /// <summary>
        /// Keyed by id; a later entry with the same id replaces the earlier one.
        /// </summary>
        internal Dictionary<string, HotfixRecord> records = new Dictionary<string, HotfixRecord>();
        public GameObject root;
        public string hotfixBar = "sub_0/bar";
        public string hotfixPrefab = "Assets/Res/Prelogin/Panel_SP/PreloadHotfix.prefab";
        internal VersionData localVer;
        internal VersionData remoteVer;
        internal bool remoteHigh;
        internal AssetDB remoteDB;
        internal GameObject go;
        internal IValueField<float> bar;
        internal int cntDirty;
        bool _error;

        /// <summary>
        /// A missing file or content that is not a JSON array leaves records empty, so every remote
        /// hotfix entry counts as new.
        /// </summary>
        void read_record()
        {
            if (!File.Exists(VerFile.V0AsmRecordFile))
                return;
            var txt = File.ReadAllText(VerFile.V0AsmRecordFile);
            var arr = Json.Parse(txt) as JsonArray;
            if (arr == null)
                return;
            for (int i = 0; i < arr.Count; i++)
            {
                var rec = new HotfixRecord();
                rec.FromJson(arr[i]);
                if (!records.ContainsKey(rec.id))
                    records.Add(rec.id, rec);
                else
                    records[rec.id] = rec;
            }
        }

        /// <summary>
        /// When the file cannot be read, localVer keeps its current value.
        /// </summary>
        void read_version()
        {
            byte[] buf;
            if (!FileTools.ReadFile(VerFile.V0AsmVersionFile, out buf))
                return;
            localVer.Read(buf);
        }


        public IEnumerator Start()
        {
            read_record();
            read_version();

            var e = run_task();
            while (e.MoveNext()) yield return null;

            if (go)
                Object.DestroyImmediate(go);
            // Reached only after every task has succeeded, because run_task never finishes once a
            // task reports an error.
            write_record();
            if (cntDirty > 0)
            {
                correct_db();
                var r = new HotfixReboot().Show();
                while (r.MoveNext()) yield return null;
            }
        }

        void write_record()
        {
            JsonArray arr = new JsonArray();
            foreach (var rec in records.Values)
                arr.Add(rec.ToJson());
            CompatibleTools.WriteJson(VerFile.V0AsmRecordFile, arr);
            CompatibleTools.WriteBuffer(VerFile.V0AsmVersionFile, remoteVer.ToBuffer());
        }

        /// <summary>
        /// Ensures every record has a row in the local hotfix sheet, creating rows where they are
        /// missing. Each row is marked as persisted before the whole database is written through
        /// VerFile.
        /// </summary>
        void correct_db()
        {
            var tb = AssetDB.instance.Sheet(AssetType.Hotfix);
            foreach (var it in records.Values)
            {
                Asset_Hotfix a = tb.SelectOne<Asset_Hotfix>(it.id);
                if (a == null)
                {
                    a = new Asset_Hotfix
                    {
                        file = it.id,
                        version = it.version,
                        hashCode = it.hash,
                        fileSize = it.fileSize,
                    };
                    tb.Add(a);
                }
                a.storge = AssetStorge.Persist;
            }
            VerFile.Write(AssetDB.instance);
        }

        IEnumerator run_task()
        {
            var phase1 = new HotfixLoadTask[]
            {
                new Hotload_Config(),
                new Hotload_Version(),
                new Hotload_LoadBar(),
            };
            var e1 = run_task(phase1);
            while (e1.MoveNext()) yield return null;

            // An equal or older remote version ends the check after phase one.
            if (!remoteHigh || _error)
                yield break;

            var phase2 = new HotfixLoadTask[]
            {
                new Hotload_AssetDB(),
                new Hotload_Assembly(),
            };
            var e2 = run_task(phase2);
            while (e2.MoveNext()) yield return null;
        }

        /// <summary>
        /// Hands each task the loader and copies its progress to the bar every frame. On error it
        /// logs and then yields forever, which halts startup at that task.
        /// </summary>
        IEnumerator run_task(IReadOnlyList<HotfixLoadTask> tasks)
        {
            for (int i = 0; i < tasks.Count; i++)
            {
                var t = tasks[i];
                t.entity = this;
                var e = t.Start();
                while (e.MoveNext())
                {
                    if (bar != null)
                        bar.SetValue(t.progress);
                    yield return null;
                }

                if (t.error)
                {
                    _error = true;
                    GlobalLogger.Error(string.Format("{0} error: {1}", t, t.errmsg));
                    while (true)
                        yield return null;
                }
            }
        }
    }
}
