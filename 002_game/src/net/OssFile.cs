/*
 * Remote file that downloads a Req_File through FileLoader_Oss and forwards its byte counts as
 * progress; a nonzero errno counts as an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aliyun.OSS;
using pure.assetdb;
using pure.net.http;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.utils.task;

namespace game.net
{
    class OssFile : IRemoteFile
    {
        private readonly Req_File _request;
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
        public OssFile(Req_File req, OssService oss)
        {
            _request = req;
            _loader.Set(req, oss);
        }

        /// <summary>
        /// OnStart receives the total before Load begins. Progress is sent every frame and once
        /// more after the loader is done, so the final counts arrive before HandleError or
        /// HandlerComplete.
        /// </summary>
        public IEnumerator Start()
        {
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
