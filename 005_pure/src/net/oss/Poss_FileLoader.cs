/*
 * Downloads a file from an OSS bucket to disk with the same flow as FileLoader_Http. begin runs
 * attempts on a ThreadSystem thread with a pooled buffer, and an attempt skips work if FileRotate
 * succeeds. Otherwise it streams the object named objectName.hash into path.hash while computing
 * its MD5. A hash mismatch deletes the temp file; a match rotates it in. Progress gets each
 * chunk's size and a final (0, true).
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Aliyun.OSS;
using pure.assetdb;
using pure.net.http;
using pure.utils.fileTools;
using pure.utils.mathTools;
using pure.utils.task;

namespace pure.net.oss
{
    class Poss_FileLoader: IRemoteFileLoader
    {
        internal HashCode hash;
        public   int      errno { get; private set; }
        public   string   errmsg { get; private set; }
        public   bool     done { get; private set; }
        internal bool     clean = true;
        
        internal long   byteLoaded;
        internal long   byteTotal;
        internal string path;

        private bool               _aborted;
        /// <summary>
        /// One attempt unless RetryCount changes it.
        /// </summary>
        private int                _retry = 1;
        private LoadThreadPolicy   _policy;
        private ProgressCallback   _progress;
        
        private Poss_Service        _oss;
        private string              _objectName;

        public void MarkDone()
        {
            done = true;
        }

        public void RetryCount(int v)
        {
            _retry = v;
        }

        public void Abort()
        {
            _aborted = true;
        }
        
        void IRemoteFileLoader.SetThreadPolicy(LoadThreadPolicy p)
        {
            this._policy = p;
        }

        void IRemoteFileLoader.SetProgress(ProgressCallback cb)
        {
            this._progress = cb;
        }
        
        /// <summary>
        /// Takes the target from the request and the object name from the service as it is now, so
        /// a later SetName on the service does not change this loader.
        /// </summary>
        public Poss_FileLoader Set(Req_File req, Poss_Service o)
        {
            path      = req.saveFile;
            hash      = req.fileHashCode;
            byteTotal = req.fileSize;
            _oss      = o;
            _objectName = o.objectName;
            clean     = true;
            return this;
        }

        public Poss_FileLoader Set(Req_AssetFile req, Poss_Service o)
        {
            IFileAsset asset = req.asset;
            path      = FileTools.persistentCachePath + asset.filePath;
            hash      = asset.hashCode;
            byteTotal = asset.fileSize;
            _oss      = o;
            _objectName = o.objectName;
            clean     = true;
            return this;
        }
    
        /// <summary>
        /// The thread policy set through the interface decides between ThreadSystem.Run and
        /// RunClean.
        /// </summary>
        public void Load()
        {
            if (_policy == LoadThreadPolicy.Normal)
            {
                ThreadSystem.Run(begin);
            }
            else
            {
                ThreadSystem.RunClean(begin);
            }
        }
        
        /// <summary>
        /// Resets state before each attempt and stops on success or abort. Afterwards it marks
        /// done, sends the final progress call whatever the outcome, and returns the buffer to its
        /// pool.
        /// </summary>
        private void begin()
        {
            byte[] bytes = RemoteBufferPool.Obtain();
            for (int nRetry = 0; nRetry < this._retry; ++nRetry)
            {
                errmsg = string.Empty;
                errno  = 0;
                done   = false;
                download(bytes);
                if (errno == 0 || _aborted)
                {
                    break;
                }
            }

            done = true;
            this._progress?.Invoke(0, true);
            RemoteBufferPool.Release(bytes);
        }
        

        private void download(byte[] buffer)
        {
            try
            {
                string parent = Path.GetDirectoryName(path);
                if (string.IsNullOrEmpty(parent))
                {
                    errno  = -1;
                    errmsg = $"saveFile[{path}] is null";
                    return;
                }

                if (!Directory.Exists(parent))
                {
                    Directory.CreateDirectory(parent);
                }

                FileRotate fr = new FileRotate(path, hash);
                // A true result ends the attempt with errno 0, so no object is fetched.
                if (fr.Rotate())
                {
                    return;
                }

                byteLoaded = 0L;
                // Both names carry the hash suffix: path "p" and object "o" with hash h give file
                // "p.h" and key "o.h".
                string dst     = $"{path}.{hash}";
                string objname = $"{_objectName}.{hash}";

                // A fresh client is built on each attempt from the service's endpoint and
                // credentials.
                OssClient client = new OssClient(_oss.endpoint, _oss.accessKeyId, _oss.accessKeySecret);
                OssObject obj    = client.GetObject(_oss.bucketName, objname);
    
                using (FileStream fs = new FileStream(dst, FileMode.OpenOrCreate, FileAccess.Write))
                using (Stream rsFile = obj.Content)
                {
                    // Truncating drops leftovers from an earlier attempt.
                    fs.Seek(0, SeekOrigin.Begin);
                    fs.SetLength(0);
                    MD5 md = MD5.Create();
                    for (int saveLength; (saveLength = rsFile.Read(buffer, 0, buffer.Length)) != 0;)
                    {
                        if (_aborted)
                        {
                            // On abort the attempt returns here with errno unchanged, and begin
                            // stops because _aborted is set.
                            return;
                        }
                        fs.Write(buffer, 0, saveLength);
                        byteLoaded += saveLength;
                        md.TransformBlock(buffer, 0, saveLength, null, 0);
                        this._progress?.Invoke(saveLength, false);
                    }
                    md.TransformFinalBlock(buffer, 0, 0);
    
                    HashCode hashdown = (HashCode)md.Hash;
                    // On a mismatch the temp file is deleted, so the next attempt cannot rotate it in.
                    if (hashdown != hash)
                    {
                        errno  = -1;
                        errmsg = $"{path}.hash={hashdown}\r\n{_oss.bucketName}.hash={hash}";
                        fs.Close();
                        File.Delete(dst);
                        return;
                    }

                    fs.Close();
                    // The rotation result is not checked.
                    new FileRotate(path, hash).Rotate();
                }
            }
            catch (Exception e)
            {
                errno  = -1;
                // Only the exception message is kept.
                errmsg = e.Message;
            }
            finally
            {
                // done is set here only when no further attempt follows; otherwise begin sets it after the last try.
                done = errno == 0 || _aborted;
            }
        }
    }
}
