/*
 * Downloads a Req_File through FileLoader_Http, relaying start, per-frame progress and the final
 * outcome to the request; unlike HttpAsset, it has no storage check and always starts the
 * transfer.
 */
namespace pure.net.http
{
    using System.Collections;
    using utils.debug;
    using UnityEngine;
    using UnityEngine.Networking;

    public class HttpFile : IRemoteFile
    {
        readonly Req_File _request;
        readonly FileLoader_Http _loader = new FileLoader_Http();
        public HttpFile(Req_File req)
        {
            _request = req;
            _loader.Set(req);
        }

        public HttpFile AppendVesion()
        {
            return this;
        }

        public bool fatal { get { return false; } }
        /// <summary>
        /// A nonzero errno means failure: HandleError is called and the loader's message is logged.
        /// </summary>
        public bool error { get { return _loader.errno != 0; } }

        public long byteLoaded { get { return _loader.byteLoaded; } }
        public long byteTotal {  get { return _loader.byteTotal; } }

        public IEnumerator Start()
        {
            _request.OnStart(_loader.byteTotal);
            _loader.Load();
            while (_loader.done == false)
            {
                _request.OnProgress(_loader.byteLoaded, _loader.byteTotal);
                yield return null;
            }
            // Final progress report once the loader is done, before completion or error is
            // signalled.
            _request.OnProgress(_loader.byteLoaded, _loader.byteTotal);
            if (error)
            {
                _request.HandleError();
                GlobalLogger.Error(_loader.errmsg);
            }
            else
            {
                _request.HandlerComplete();
            }
        }

        public void Dispose()
        {
        }
    }
}
