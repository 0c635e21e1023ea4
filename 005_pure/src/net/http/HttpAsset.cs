/*
 * Runs an HTTP download for a Req_AssetFile through FileLoader_Http, polling it each frame and
 * relaying start, progress and the final result to the request. Assets not stored remotely finish
 * at once, with no callback to the request.
 */
namespace pure.net.http
{
    using System;
    using System.Collections;
    using assetdb;
    using oss;
    using utils.debug;
    using UnityEngine;
    using UnityEngine.Networking;

    public class HttpAsset : IRemoteFile, ILoadRunner, IDisposable
    {
        readonly Req_AssetFile _request;
        readonly FileLoader_Http _loader = new FileLoader_Http();
        public HttpAsset(Req_AssetFile req)
        {
            _request = req;
            _loader.Set(req);
        }

        /// <summary>
        /// Returns the same instance, so it can be chained where the runner is created.
        /// </summary>
        public HttpAsset AppendVesion()
        {
            return this;
        }

        public bool fatal { get { return false; } }
        /// <summary>
        /// Any nonzero errno from the loader counts as failure.
        /// </summary>
        public bool error { get { return _loader.errno != 0; } }
        public long byteLoaded { get { return _loader.byteLoaded; } }
        public long byteTotal { get { return _loader.byteTotal; } }

        public IEnumerator Start()
        {
            if (_request.asset.storge != AssetStorge.Remote)
            {
                _loader.MarkDone();
                yield break;
            }

            _request.OnStart(_loader.byteTotal);
            _loader.Load();
            while (_loader.done == false)
            {
                _request.OnProgress(_loader.byteLoaded, _loader.byteTotal);
                yield return null;
            }
            // Reports progress once more after the loop, so listeners see the final byte count.
            _request.OnProgress(_loader.byteLoaded, _loader.byteTotal);
            if(error)
            {
                _request.HandleError();
                GlobalLogger.Error(_loader.errmsg);
            }
            else
            {
                // HandlerComplete marks the asset as persisted, and later runs then skip the
                // download because the asset is no longer remote.
                _request.HandlerComplete();
            }
        }

        void IDisposable.Dispose()
        {
        }
    }
}
