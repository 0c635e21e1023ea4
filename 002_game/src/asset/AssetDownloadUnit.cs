/*
 * Downloads one asset file into the persistent cache, with the request checked against the asset's
 * hash. It uses the storage loader when RemoteAssetSite.GetStorage returns one, and otherwise
 * plain HTTP with the version appended as a query. Byte progress goes into the shared
 * AssetProgress_Load. When the loader reports done, the counters are raised with Interlocked and
 * the result is posted to the main thread, where the callback receives Complete or Error.
 */
using System;
using System.Threading;
using pure.assetdb;
using pure.net.http;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.task.interfaces;

namespace game.asset {
    internal class AssetDownloadUnit {
        private IFileAsset _asset;
        private Action<IFileAsset, LoadStatus> _action;
        private IRemoteFileLoader _loader;
        private AssetProgress_Load _pbar;

        internal AssetDownloadUnit(AssetProgress_Load bar, IFileAsset ab, bool atomic, Action<IFileAsset, LoadStatus> call) {
            _pbar = bar;
            _asset = ab;
            _action = call;
            var file = FileTools.persistentCachePath + _asset.filePath;
            var req = new Req_File(file, true, _asset.hashCode) {
                url = string.Format("{0}/{1}", RemoteAssetSite.ResourceRoot, _asset.filePath),
                fileSize = _asset.fileSize,
                progressBar = bar,
                version = (int)_asset.version,
                atomic = atomic,
            };
            if ((req.storage = RemoteAssetSite.GetStorage()) != null) {
                _loader = req.storage.SetVersion(_asset.version).SetName(RemoteAssetSite.ObjectName(_asset.filePath)).GetFileLoader(req);
            }
            else {
                // Example: a file at version 7 is requested as its URL followed by "?7".
                req.url = req.url + "?" + req.version;
                _loader = new FileLoader_Http().Set(req);
            }
            _loader.SetThreadPolicy(LoadThreadPolicy.Pooling);
        }

        internal void Start() {
            _loader.SetProgress(on_progress);
            _loader.Load();
        }

        private void on_main_thread() {
            var error = _loader.errno != 0;
            if (error) {
                GlobalLogger.Error(_loader.errmsg);    
            }
            on_file_loaded(error ? LoadStatus.Error : LoadStatus.Complete);
        }

        /// <summary>
        /// Here d signals completion and v is a byte count otherwise. cnt_error is raised before
        /// cnt_loaded, so when AssetDownload.load sees every file loaded, the failures are already
        /// counted for close_download.
        /// </summary>
        private void on_progress(long v, bool d) {
            if (!d) {
                _pbar.Incre(v);
            }
            else {
                if (_loader.errno != 0) Interlocked.Increment(ref _pbar.cnt_error);
                Interlocked.Increment(ref _pbar.cnt_loaded);
                pure.utils.task.CoroutineTask.BackMainThread(on_main_thread);
            }
        }

        /// <summary>
        /// Clearing the delegate ensures the result is delivered at most once.
        /// </summary>
        private void on_file_loaded(LoadStatus status) {
            if (_action != null) _action(_asset, status);
            _action = null;
        }
    }
}
