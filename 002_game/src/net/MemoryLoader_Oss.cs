/*
 * Downloads one object from Aliyun OSS into memory. Start is a coroutine that hands download to a
 * worker thread through ThreadSystem.Run, polls the shared _done flag every frame, and then
 * completes the request. Dispose sets _cancel, which the worker checks between chunks and Start
 * checks before completing.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Aliyun.OSS;
using pure.net.http;
using pure.utils.debug;
using pure.utils.task;

namespace game.net
{
    class MemoryLoader_Oss : IRemoteMemoryLoader
    {
        private bool _cancel = false;
        private bool _done = false;

        private readonly Request _request;
        private readonly OssService _obj;
        private readonly string _objectName;

        public bool error { get; private set; }
        public bool fatal { get { return false; } }
        public long byteLoaded { get; set; }
        public long byteTotal { get; set; }
        public byte[] data { get; private set; }

        /// <summary>
        /// Zero-length data gives an empty string; otherwise the bytes are decoded as UTF-8.
        /// </summary>
        public string text { get { return data.Length == 0 ? string.Empty : Encoding.UTF8.GetString(data, 0, data.Length); } }

        public MemoryLoader_Oss(Request req, OssService oss)
        {
            _request = req;
            _obj = oss;
            _objectName = oss.objectName;
            byteTotal = 1;
        }

        /// <summary>
        /// Waits one frame before starting the worker. Complete is called only when there was no
        /// error, the loader was not cancelled, and the request implements IRemoteRequest;
        /// otherwise the coroutine just ends.
        /// </summary>
        public IEnumerator Start()
        {
            yield return null;
            ThreadSystem.Run(download);
            while (!_done)
                yield return null;

            if (!error && !_cancel && _request is IRemoteRequest)
            {
                var req = (IRemoteRequest) _request;
                req.Complete(this);
            }
        }

        /// <summary>
        /// Reads the object's content in 4096-byte chunks into a MemoryStream and then copies it
        /// into data. Any exception is logged and sets error. The finally block always sets _done,
        /// so Start stops polling, including after a cancel returns early.
        /// </summary>
        private void download()
        {
            try
            {
                var client = new OssClient(_obj.endpoint, _obj.accessKeyId, _obj.accessKeySecret);
                var ossObject = client.GetObject(_obj.bucketName, _objectName);
                using (var mem = new MemoryStream())
                {
                    using (var stream = ossObject.Content)
                    {
                        var v = new byte[4096];
                        int read;
                        while ((read = stream.Read(v, 0, 4096)) != 0)
                        {
                            if (_cancel) 
                                return;
                            mem.Write(v, 0, read);
                        }

                        data = new byte[mem.Length];
                        mem.Seek(0, SeekOrigin.Begin);
                        var r2 = mem.Read(data, 0, data.Length);
                        if (r2 != mem.Length) 
                            throw new Exception(string.Format("mem want:{0}, get:{1}", mem.Length, r2));

                        mem.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalLogger.Error(ex.Message);
                error = true;
            }
            finally
            {
                _done = true;
            }
        }

        void IDisposable.Dispose()
        {
            _cancel = true;
        }
    }
}
