/*
 * Coroutine steps for the hotfix check, run one after another by HotfixLoader. Each step gets the
 * loader as entity before Start, exposes progress and error state, and writes its results into the
 * loader's shared fields. Phase one loads the remote config, the remote version and the progress
 * bar. Phase two runs only for a newer remote version: it fetches the remote bundle.ver database
 * and then downloads the changed hotfix files. HotfixReboot shows a panel whose button reboots the
 * app.
 */
using game.entry.utils;
using pure.assetdb;
using pure.net.http;
using pure.ui;
using pure.utils.debug;
using pure.utils.memory;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using UnityEngine;

namespace game.entry.compatible
{
    /// <summary>
    /// entity must be set before Start runs. The runner reads progress every frame and checks error
    /// only after the enumerator has finished.
    /// </summary>
    abstract class HotfixLoadTask
    {
        internal HotfixLoader entity;

        protected internal float progress { get; protected set; }
        protected internal bool isDone { get; protected set; }
        protected internal bool error { get; protected set; }
        protected internal string errmsg { get; protected set; }

        internal abstract IEnumerator Start();
    }

    /// <summary>
    /// Drives the inner loader's enumerator by hand, one frame per step, and on success hands the
    /// config text to RemoteAssetSite.
    /// </summary>
    class Hotload_Config : HotfixLoadTask
    {
        internal override IEnumerator Start()
        {
            var loader = new Loader_RemoteConfig();
            var e = loader.Start();
            while (e.MoveNext()) yield return null;

            if (loader.error)
            {
                this.error = true;
                this.errmsg = loader.errmsg;
                yield break;
            }

            RemoteAssetSite.ParseConfigInfo(loader.result);
        }
    }

    /// <summary>
    /// Records the remote version on the loader and whether it is strictly newer than the local
    /// one.
    /// </summary>
    class Hotload_Version : HotfixLoadTask
    {
        internal override IEnumerator Start()
        {
            var l = new Loader_RemoteVersion();
            var e = l.Start();
            while (e.MoveNext()) yield return null;

            this.isDone = true;
            if (l.error)
            {
                this.error = l.error;
                this.errmsg = l.errmsg;
                yield break;
            }

            var current = this.entity.localVer;
            this.entity.remoteVer = l.result;
            // Strictly greater: local 5 against remote 6 gives true, but 6 against 6 gives false,
            // and then phase two is skipped.
            this.entity.remoteHigh = l.result.version > current.version;
        }
    }

    class Hotload_AssetDB : HotfixLoadTask
    {
        public AssetDB remote;

        internal override IEnumerator Start()
        {
            var req = new Req_Bytes
            {
                url = RemoteAssetSite.ResourceRoot + "/" + "bundle.ver",
                mode = LoadMode.Load,
                fileSize = 1000,
            };
            // When remote storage is available, the request is tagged with the remote version and
            // the bundle.ver object name; otherwise the plain URL is used.
            if ((req.storage = RemoteAssetSite.GetStorage()) != null)
                req.storage.SetVersion(entity.remoteVer.version).SetName(RemoteAssetSite.ObjectName("bundle.ver"));
            req = AssetDB.loader.Load(req, true);

            while (!req.isDone)
            {
                var total = req.totalValue;
                // Guards the division: with currentValue 30 and totalValue 0, the total becomes
                // 100 and progress reads 0.3.
                if (total <= 0)
                    total = 100;
                this.progress = req.currentValue / total;
                yield return null;
            }

            this.isDone = true;
            if (req.error)
            {
                this.errmsg = "remote bundle.ver download error";
                this.error = true;
                yield break;
            }
                
            // Decodes into a fresh AssetDB and publishes it on the loader, where Hotload_Assembly
            // reads it next; this step must therefore run first.
            remote = new AssetDB();
            var dec = new AssetDecoder(remote);
            
            dec.Decode(req.asset);
            entity.remoteDB = remote;
        }
    }

    /// <summary>
    /// Compares the remote hotfix sheet with the local records by id and hash, downloads each new
    /// or changed file in parallel, and waits until every download has reported back.
    /// </summary>
    class Hotload_Assembly : HotfixLoadTask
    {
        int _total;
        /// <summary>
        /// Completion and error counters are incremented with Interlocked because download
        /// callbacks run on worker threads.
        /// </summary>
        int _done;
        int _cnt_err;

        internal override IEnumerator Start()
        {
            var remote = entity.remoteDB.Sheet(AssetType.Hotfix);
            var loading = new List<Asset_Hotfix>();
            var map = entity.records;

            foreach (var it in remote.ToArray<Asset_Hotfix>())
            {
                HotfixRecord rec;
                // Queues an entry when its id is unknown or its hash differs; entries with
                // matching hashes are skipped.
                if (!map.TryGetValue(it.id, out rec) ||
                    rec.hash != it.hashCode)
                {
                    loading.Add(it);
                    rec = new HotfixRecord
                    {
                        id = it.id,
                        hash = it.hashCode,
                        version = it.version,
                        fileSize = it.fileSize,
                    };
                    // The record is replaced before its download starts, so records already
                    // describe the remote set while files are still in flight.
                    if (!map.ContainsKey(it.id))
                        map.Add(rec.id, rec);
                    else
                        map[rec.id] = rec;
                }
            }

            if (loading.Count > 0)
            {
                // A nonzero count makes HotfixLoader patch the local database and show the reboot
                // panel.
                entity.cntDirty = loading.Count;
                _total = loading.Count;
                for (int i = 0; i < loading.Count; i++)
                    load_asset(loading[i]);
                
                AssetDB.loader.Start();
                // Relies on each loader's final callback to raise the done count; progress is the
                // completed share, for example 2 of 4 gives 0.5.
                while (_done < _total)
                {
                    this.progress = _done / (float)_total;
                    yield return null;
                }
                isDone = true;
                if (this.error)
                {
                    errmsg = string.Format("load status , done {0}, error:{1}, total:{2}", _done, _cnt_err, _total);
                    yield break;
                }
            }
            this.isDone = true;
        }

        /// <summary>
        /// Saves under VerFile.cacheRoot. It uses a storage-backed loader when remote storage is
        /// available and an HTTP loader otherwise, each on a non-pooled thread with 3 attempts.
        /// </summary>
        void load_asset(IFileAsset a)
        {
            string root = VerFile.cacheRoot;
            string path = root + "/" + a.filePath;
            var req = new Req_File(path, true, a.hashCode)
            {
                url = RemoteAssetSite.ResourceRoot + "/" + a.filePath,
                fileSize = a.fileSize,
                version = (int)a.version,
            };
            IRemoteFileLoader loader;
            if ((req.storage = RemoteAssetSite.GetStorage())!=null)
                loader = req.storage.SetVersion(a.version).SetName(RemoteAssetSite.ObjectName(a.filePath)).GetFileLoader(req);
            else
                loader = new CompatibleHttp_File().Set(req);
            loader.SetThreadPolicy(LoadThreadPolicy.NonePooling);
            loader.RetryCount(3);
            loader.SetProgress((len, done) =>
            {
                // Chunk updates are ignored; only the final callback counts toward completion.
                if (!done)
                    return;
                Interlocked.Increment(ref _done);
                if (loader.errno != 0)
                {
                    // Set from a worker thread and read by Start after all downloads have
                    // reported.
                    error = true;
                    Interlocked.Increment(ref _cnt_err);
                    GlobalLogger.Error(a.filePath + " load fail");
                    return;
                }
                // On success the remote asset entry is marked as stored persistently.
                a.storge = AssetStorge.Persist;
            });
            loader.Load();
        }
    }

    /// <summary>
    /// Only when the remote version is newer and a prefab path is set, instantiates the hotfix
    /// progress prefab and finds its float value field. The field is looked up at the hotfixBar
    /// child path, or on the root when that path is empty. The runner then writes each task's
    /// progress into it.
    /// </summary>
    class Hotload_LoadBar : HotfixLoadTask
    {
        internal override IEnumerator Start()
        {
            if (!entity.remoteHigh)
                yield break;

            var file = entity.hotfixPrefab;
            if (string.IsNullOrEmpty(file))
                yield break;

            var l = new PrefabLoader();
            var e = l.Load(file, AssetLife.Forever);
            while (e.MoveNext()) yield return null;

            if (!l.prefab)
                yield break;

            GameObject go = Object.Instantiate(l.prefab);
            if (!string.IsNullOrEmpty(entity.hotfixBar))
            {
                var tf = go.transform.Find(entity.hotfixBar);
                // Leaves bar null when the child path is missing, and the runner then skips
                // progress updates.
                entity.bar = tf ? tf.GetComponent<IValueField<float>>() : null;
            }
            else
                entity.bar = go.transform.GetComponent<IValueField<float>>();
            {
                // With no root object the parent is null, which places the bar at the scene's top
                // level.
                Transform root = entity.root ? entity.root.transform : null;
                go.transform.SetParent(root, false);
            }
            GameObjectUtils.SetActive(go, true);
            entity.go = go;
        }
    }

    /// <summary>
    /// Loads the bad-assembly panel, places it under the UI root and makes its button call Reboot.
    /// A missing prefab or button reboots at once instead. The coroutine never finishes, so the
    /// code waiting on it never continues.
    /// </summary>
    class HotfixReboot
    {
        internal string panel = "Assets/Res/UI/Panel/System_Sp/AssemblyBadPanel_0.prefab";
        internal string btn = "content/btn_0";

        public IEnumerator Show()
        {
            var l = new PrefabLoader();
            var e = l.Load(panel, AssetLife.Forever);
            while (e.MoveNext()) yield return null;

            if (!l.prefab)
            {
                pure.native.NativeManager.Reboot();
                // Keeps the coroutine alive forever after requesting a reboot, so the caller stays
                // blocked.
                while (true)
                    yield return null;
            }

            GameObject go = Object.Instantiate(l.prefab);
            go.transform.SetParent(game.mediator.CanvasManager.uiRoot, false);
            GameObjectUtils.SetActive(go, true);

            var tf = go.transform.Find(btn);
            var close = tf ? tf.GetComponent<pure.ui.UIButton_Dll>() : null;
            if (!close || null == close)
            {
                pure.native.NativeManager.Reboot();
                while (true)
                    yield return null;
            }

            close.AddListener(_ =>
            {
                pure.native.NativeManager.Reboot();
            });

            while (true)
                yield return null;
        }
    }
}
