/*
 * Remote file that fetches an asset through FileLoader_Oss and reports progress and the outcome to
 * its Req_AssetFile; any nonzero loader errno counts as an error.
 */
using System;
using System.Collections;
using pure.assetdb;
using pure.net.http;

namespace game.net
{
    public class OssAsset : IRemoteFile
    {
        private readonly Req_AssetFile _request;
        private readonly FileLoader_Oss _loader = new FileLoader_Oss();

        public bool error { get { return _loader.errno != 0; } }
        public bool fatal { get { return false; } }

        public long byteLoaded
        {
            get { return _loader.byteLoaded; }
        }

        public long byteTotal
        {
            get { return _loader.byteTotal; }
        }
        public OssAsset(Req_AssetFile req, OssService oss)
        {
            _request = req;
            _loader.Set(req, oss);
        }

        /// <summary>
        /// Only assets stored in StreamingAssets are downloaded; for any other storage the loader
        /// is marked done and no request callbacks run. Otherwise progress is reported every frame
        /// while loading, and once more after it ends so the final byte counts arrive. Then
        /// HandleError or HandlerComplete is called.
        /// </summary>
        public IEnumerator Start()
        {
            var asset = _request.asset;
            if (asset.storge != AssetStorge.StreamingAssets)
            {
                _loader.MarkDone();
                yield break;
            }
            _request.OnStart((float)byteTotal);
            _loader.Load();
            while (!_loader.done)
            {
                _request.OnProgress((float) byteLoaded, (float) byteTotal);
                yield return null;
            }
            _request.OnProgress((float) byteLoaded, (float) byteTotal);
            if (error)
            {
                _request.HandleError();
            }
            else
            {
                _request.HandlerComplete();
            }
        }

        void IDisposable.Dispose()
        {
        }
    }
}
