/*
 * Loads one asset bundle for a Req_AssetBundle as a coroutine. If the asset already holds a native
 * bundle, that bundle is handed over at once. Otherwise the runner first downloads the file, when
 * hot loading is on and the asset is stored remotely. It then opens the file from disk
 * asynchronously, and for persisted assets falls back to a synchronous file read and then a stream
 * read. The steps share the error flag and the _bundle field, so each later step sees what the
 * earlier one produced. The request ends with CompleteHandler receiving the bundle, or with
 * HandleError.
 */
using UnityEngine;
using pure.net.http;
using pure.utils.debug;
using pure.assetdb;
using System.IO;
using game.entry.compatible;

namespace game.net
{
    class BundleLoader : ILoadRunner
    {
        private readonly Req_AssetBundle _req;
        private readonly Asset_Bundle _asset;
        private AssetBundle _bundle;
        internal BundleLoader(Req_AssetBundle req)
        {
            _req = req;
            _asset = req.source;
            byteTotal = _req.fileSize;
        }
        public bool error { get; private set; }
        /// <summary>
        /// Every failure of this runner is reported as fatal, unlike WWWAssetBundleLoader, whose
        /// fatal is false.
        /// </summary>
        public bool fatal { get { return true; } }
        System.Collections.IEnumerator ILoadRunner.Start()
        {
            if (_asset.nativeBundle)
            {
                _req.CompleteHandler(_asset.nativeBundle);
                yield break;
            }
            // The asset is marked as loading before any download or disk access starts.
            _asset.StartLoading();

            {
                var e = load_remote();
                while (e.MoveNext())
                    yield return null;
            }

            // A failed download skips the disk load, so no local copy is opened after a failed
            // download.
            if (!error)
            {
                var e = load_local();
                while (e.MoveNext())
                    yield return null;
            }
            if (error)
            {
                _req.HandleError();
                yield break;
            }
            // The explicit null test plus Unity's bool conversion also rejects a bundle object
            // that Unity has already destroyed.
            if (_bundle != null && _bundle)
            {
                _req.CompleteHandler(_bundle);
            }
            else
            {
                // Reaching here means the local steps left _bundle empty without setting error, so
                // the failure is recorded before HandleError.
                error = true;
                _req.HandleError();
            }
        }
        // 1. 如下载
        private System.Collections.IEnumerator load_remote()
        {
            // The download runs only when hot loading is enabled and the asset is stored remotely;
            // otherwise error stays false and the local load runs.
            if (!CompatibleTools.HotLoadAssets()) yield break;
            if (_asset.storge != AssetStorge.Remote) yield break;

            // Up to three attempts are made. error keeps the result of the last attempt, so a
            // success on the second try clears an earlier failure.
            for (int i = 0; i < 3; ++i)
            {
                var req = new Req_AssetFile(_asset, _asset.db);
                IRemoteFile loader;
                // Without a storage service the file is fetched over HTTP with a version appended;
                // otherwise the request's storage service supplies its own loader.
                if (req.storage == null)
                {
                    loader = new HttpAsset(req).AppendVesion();
                }
                else
                {
                    loader = req.storage.GetAsset(req);
                }

                var e = loader.Start();
                while (e.MoveNext())
                    yield return null;

                error = loader.error;
                if (!error)
                    break;
            }
        }
        //2. 尝试异步加载
        private System.Collections.IEnumerator load_local()
        {
            AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(_req.url);
            while (!req.isDone)
            {
                // Progress is scaled from Unity's 0..1 value to the file size; for example,
                // progress 0.5 on a 2000-byte file gives 1000.
                byteLoaded = (long)(req.progress * byteTotal);
                yield return null;
            }
            _bundle = req.assetBundle;
            // This stops when the bundle opened, or when the file is missing (check_readable logs
            // that). Only an existing file that failed to open goes on to the fallbacks.
            if (_bundle || !check_readable()) yield break;
            GlobalLogger.Error("AssetBundle.LoadFromFileAsync " + _req.url + " fail");

            //3. 如读取失败， 尝试主线程读取
            try_read_file();

            //4. 如仍失败，尝试从流读取
            try_read_stream();
        }

        private void print_error(string prefix)
        {
            // The file is opened only to log its length next to the name of the failing call.
            using (var fs = new FileStream(_asset.fileURL, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(0, SeekOrigin.Begin);
                GlobalLogger.Error($"{prefix} {_asset.fileURL} fail, file size: {fs.Length}");
            }
        }

        private void try_read_file()
        {
            if (_bundle)
                return;
            if (_asset.storge != AssetStorge.Persist)
                return;
            // This is a synchronous load on the calling thread, tried only for persisted assets.
            _bundle = AssetBundle.LoadFromFile(_asset.fileURL);
            if (!_bundle)
            {
                print_error("LoadFromFile");
            }
        }

        private void try_read_stream()
        {
            if (_bundle)
                return;
            if (_asset.storge != AssetStorge.Persist)
                return;
            // The stream stays open while the bundle is in use; it is only closed when loading fails.
            var fs = new FileStream(_asset.fileURL, FileMode.Open, FileAccess.Read);
            {
                _bundle = AssetBundle.LoadFromStream(fs);
            }
            if (!_bundle)
            {
                fs.Dispose();
                print_error("LoadFromStream");
            }
        }

        /// <summary>
        /// Returns whether the file exists, and logs an error when it does not.
        /// </summary>
        private bool check_readable()
        {
            bool exis = File.Exists(_asset.fileURL);
            if (!exis)
            {
                GlobalLogger.Error($"{_asset.fileURL} not exist");
            }
            return exis;
        }
        public long byteLoaded { get; private set; }
        public long byteTotal { get; }
        void System.IDisposable.Dispose()
        {

        }
    }
}
