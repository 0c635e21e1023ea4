/*
 * Runs one asset download as a coroutine through a Poss_FileLoader, reporting start, per-frame
 * progress and the outcome to the Req_AssetFile. Start must be driven by the caller once per frame
 * until it ends. Assets whose storage is not Remote are skipped: the loader is marked done and the
 * request gets no callbacks.
 */
using System;
using System.Collections;
using pure.assetdb;
using pure.utils.mathTools;


namespace pure.net.oss
{
    using pure.net.http;


    class Poss_Asset : IRemoteFile
    {
        readonly Poss_FileLoader _loader   = new Poss_FileLoader();
        readonly Req_AssetFile   _request;

        public Poss_Asset( Req_AssetFile req , Poss_Service oss) {
            _request    = req;
            _loader.Set(req , oss);
        }

        /// <summary>
        /// Any loader errno other than Done counts as an error; fatal is always false here.
        /// </summary>
        public bool error => _loader.errno != LoadErrorno.Done;

        public bool fatal => false;

        public long byteLoaded  => _loader.byteLoaded;
        public long byteTotal   => _loader.byteTotal;


        public IEnumerator Start() {


            if (_request.asset.storge != AssetStorge.Remote) {
                _loader.MarkDone();
                yield break;
            }
            
            _request.OnStart(byteTotal);
            _loader.Load();
            while (_loader.done == false) {
                _request.OnProgress(byteLoaded , byteTotal);
                yield return null;
            }
            
            // One last report after the loop so the request sees the byte counts of the finished
            // load.
            _request.OnProgress(byteLoaded , byteTotal);

            if (error) {
                _request.HandleError();
            }
            else {
                _request.HandlerComplete();
            }
        }
        


        void IDisposable.Dispose() {
        }
    }
}
