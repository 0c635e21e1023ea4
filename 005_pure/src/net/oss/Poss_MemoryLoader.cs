/*
 * Loads a whole OSS object into memory as an ILoadRunner. Start waits a frame, runs download on a
 * worker thread and polls _done each frame. It hands itself to the request's Complete only when
 * there was no error and no cancel. download reads the object in 4096-byte chunks into a memory
 * stream, then copies it into data.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Aliyun.OSS;
using pure.net.http;
using pure.utils.debug;
using pure.utils.task;

namespace pure.net.oss
{
    class Poss_MemoryLoader: IRemoteMemoryLoader, ILoadRunner
    {
        public   bool  error { get; private set; }
        /// <summary>
        /// Never fatal, so LoadUnit retries failures up to its limit.
        /// </summary>
        public   bool  fatal { get { return false; } }
        public long byteLoaded { get { return _byteLoaded; } }
        /// <summary>
        /// Starts at 1 and is never updated, so progress reads 0 of 1 until _byteLoaded is set.
        /// </summary>
        public   long  byteTotal  { get;           set; }
        public   byte[] data { get; private set; }

        /// <summary>
        /// Always decodes as UTF8, unlike the HTTP loader, which reads the charset.
        /// </summary>
        public string text
        {
            get
            {
                if (data.Length != 0)
                {
                    return Encoding.UTF8.GetString(data, 0, data.Length);
                }

                return string.Empty;
            }
        }

        private long _byteLoaded;
        
        private bool _cancel;
        private bool _done;

        private readonly Request      _request;
        private readonly Poss_Service _obj;
        private readonly string       _objectName;

        public Poss_MemoryLoader(Request req, Poss_Service oss)
        {
            _request  = req;
            _obj      = oss;
            _objectName = oss.objectName;
            byteTotal = 1;
        }

        public IEnumerator Start()
        {
            yield return null;

            ThreadSystem.Run(download);
            while (!_done)
            {
                yield return null;
            }

            if (!error && !_cancel && _request is IRemoteRequest runner)
            {
                runner.Complete(this);
            }
        }

        private void download()
        {
            try
            {
                OssClient client = new OssClient(_obj.endpoint, _obj.accessKeyId, _obj.accessKeySecret);

                // The key is the object name captured at construction, with no hash suffix.
                OssObject obj = client.GetObject(_obj.bucketName, _objectName);

                using (MemoryStream ns = new MemoryStream())
                using (Stream rs = obj.Content)
                {
                    byte[] bytes = new byte[4096];
                    for (int size; (size = rs.Read(bytes, 0, 4096)) != 0;)
                    {
                        if (_cancel)
                        {
                            // Cancel leaves data unset; the finally block still sets _done.
                            return;
                        }

                        ns.Write(bytes, 0, size);
                    }
                    data = new byte[ns.Length];
                    ns.Seek(0, SeekOrigin.Begin);
                    int readSize = ns.Read(data, 0, data.Length);
                    if (readSize != ns.Length)
                    {
                        throw new Exception($"mem want:{ns.Length}, get:{readSize}");
                    }

                    ns.Dispose();
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; error makes Start skip Complete and makes LoadUnit
                // retry.
                GlobalLogger.Error(e.Message);
                error = true;
            }
            finally
            {
                _done = true;
            }
        }

        /// <summary>
        /// LoadUnit's using block calls this after each attempt; the flag stops a still-running
        /// read at its next chunk.
        /// </summary>
        void IDisposable.Dispose()
        {
            this._cancel = true;
        }
    }
}
