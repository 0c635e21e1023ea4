/*
 * Runs one file download as a coroutine through a Poss_FileLoader: it tells the request the start
 * and total size, reports progress on every frame until the loader is done, then calls HandleError
 * or HandlerComplete. Unlike Poss_Asset it always loads, whatever the storage.
 */
using System;
using System.Collections;
using pure.utils.mathTools;


namespace pure.net.oss
{
    using pure.assetdb;
    using pure.net.http;

    class Poss_File :IRemoteFile
    {
        readonly Poss_FileLoader _loader   = new Poss_FileLoader();
        readonly Req_File        _request;

        public Poss_File( Req_File req , Poss_Service oss) {
            _request    = req;
            _loader.Set(req , oss);
        }

        /// <summary>
        /// Any loader errno other than Done counts as an error, so Start ends with HandleError.
        /// </summary>
        public bool error => _loader.errno != LoadErrorno.Done;

        public bool fatal => false;

        public long byteLoaded  => _loader.byteLoaded;
        public long byteTotal   => _loader.byteTotal;


        public IEnumerator Start() {

            _request.OnStart(byteTotal);
            _loader.Load();
            while (_loader.done == false) {
                _request.OnProgress(byteLoaded , byteTotal);
                yield return null;
            }
            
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
