/*
 * Applies the results of the asset check in two phases. First it moves every file in
 * ctx.rotateAssets with AssetRotate on a worker thread. Then it starts a download for each file in
 * ctx.loadAssets. Start shows each phase on a progress bar and waits until the rotator reports
 * done and until every download has reported completion. Any failed download sets error once all
 * downloads have finished, and each successful one marks its asset Persistent.
 */
using System.Collections;
using System.Collections.Generic;
using game.central;
using game.entry.compatible;
using game.net;
using pure;
using pure.assetdb;
using pure.net.http;
using pure.utils.task;
using pure.utils.debug;

namespace game.entry
{
    class GameRot_LoadAsset : GameRotateTask
    {
        /// <summary>
        /// Written by download callbacks through Interlocked and read by Start each frame.
        /// </summary>
        private int  _cntLoaded;
        private int  _cntError;
        private int  _cntTotal;
        private long _totalBytes;
        private long _loadedBytes;

        /// <summary>
        /// Runs on a ThreadSystem thread; Start only reads its public fields to draw progress.
        /// </summary>
        class asset_rotator
        {
            public bool               isDone;
            public float              percent;
            public long               total;
            public long               loaded;
            public List<IFileAsset> assets;

            public void Run()
            {
                total = assets.Count;
                for (var i = 0; i < assets.Count; i++)
                {
                    // Progress is set before each move, so with 4 assets percent goes 0, 0.25,
                    // 0.5, 0.75 and loaded goes 0 to 3.
                    percent = (float) i / assets.Count;
                    loaded = i;
                    var asset = assets[i];
                    new AssetRotate(asset).Rotate(); //移动文件
                }

                isDone = true;
            }
        }

        internal override IEnumerator Start()
        {
            if (ctx.rotateAssets.Count > 0)
            {
                var rot = new asset_rotator {assets = ctx.rotateAssets};
                ThreadSystem.Run(rot.Run);
                using (var bar = entity.GetLuaBar("sub_2", "Bar_AbDownloadVideo"))
                {
                    // The first bar is kept and the second is not, so only the download bar is
                    // asked to hide when disposed.
                    bar.SetKeep(true);
                    while (!rot.isDone)
                    {
                        progress = rot.percent;
                        bar.SetProgress(rot.loaded, rot.total);
                        yield return null;
                    }
                }
            }

            if (ctx.loadAssets.Count > 0)
            {
                load_asset(); //需下载一波文件
                using (var bar = entity.GetLuaBar("sub_2", "Bar_AbDownloadVideo"))
                {
                    bar.SetKeep(false);
                    // _cntLoaded counts completed downloads, failures included, so a failed file
                    // does not hold up this loop.
                    while (_cntLoaded < _cntTotal)
                    {
                        progress = (float) _cntLoaded / _cntTotal;
                        bar.SetProgress(_loadedBytes, _totalBytes);
                        yield return null;
                    }
                }

                // isDone is still set below; the error flag alone makes GameRotator stop the task
                // chain.
                if (_cntError > 0)
                {
                    error  = true;
                    errmsg = string.Format("some load bad ,loaded {0}, cnt_error:{1}, cnt_total:{2}", _cntLoaded,
                        _cntError, _cntTotal);
                }
            }

            isDone = true;
        }

        void load_asset()
        {
            var assets = ctx.loadAssets;
            if (assets.Count == 0) return;
            // The total is set before any download starts, so the wait loop cannot exit early
            // while _cntLoaded is still 0.
            _cntTotal = assets.Count;
            foreach (var a in assets)
            {
                load_asset(a);
                _totalBytes += a.fileSize;
            }
        }

        void load_asset(IFileAsset a)
        {
            var fp = VerFile.cacheRoot + "/" + a.filePath;
            var req = new Req_File(fp, true, a.hashCode)
            {
                url = RemoteAssetSite.ResourceRoot + "/" + a.filePath,
                fileSize = a.fileSize,
                version = (int) a.version,
            };
            IRemoteFileLoader loader;
            // Uses the storage loader when RemoteAssetSite gives a storage; otherwise it falls
            // back to CompatibleHttp_File with the same request.
            if ((req.storage = RemoteAssetSite.GetStorage()) != null)
            {
                loader = req.storage.SetVersion(a.version).SetName(
                    RemoteAssetSite.ObjectName(a.filePath)).GetFileLoader(req);
            }
            else
            {
                loader = new CompatibleHttp_File().Set(req);
            }

            loader.SetThreadPolicy(LoadThreadPolicy.NonePooling);
            loader.RetryCount(3);
            // len is added to the byte count on every call, and done marks the end of the file.
            // The counters use Interlocked because this callback may run off the main thread while
            // Start reads them.
            loader.SetProgress((len, done) =>
            {
                System.Threading.Interlocked.Add(ref _loadedBytes, len);
                if (!done) return;
                System.Threading.Interlocked.Increment(ref _cntLoaded);
                if (loader.errno != 0)
                {
                    System.Threading.Interlocked.Increment(ref _cntError);
                    GlobalLogger.Error(a.filePath + " load fail");
                }
                else
                {
                    a.storge = AssetStorge.Persistent;
                }
            });
            loader.Load();
        }
    }
}
