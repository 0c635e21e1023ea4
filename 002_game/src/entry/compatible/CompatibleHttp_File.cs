/*
 * Downloads one remote file on a background thread and checks it against an expected MD5 before it
 * takes the file's place. The caller calls Set, may then call RetryCount, SetThreadPolicy and
 * SetProgress, and finally calls Load. The worker streams into a "path.hash" file and hashes each
 * chunk as it writes. It then hands the finished file to FileRotate and retries up to the retry
 * count on failure. State crosses threads through done, errno, errmsg, byteLoaded and the abort
 * flag. The progress callback gets each chunk size, then one final call with done set to true.
 */
using System;
using UnityEngine;
using pure.net.http;
using pure.utils.fileTools;
using pure.utils.debug;
using game.net;

namespace game.entry.compatible
{
    class CompatibleHttp_File : IRemoteFileLoader
    {
        public string url;
        /// <summary>
        /// Serves three roles: the suffix on the request URL, the suffix on the temp file name, and
        /// the expected MD5 of the downloaded bytes.
        /// </summary>
        public HashCode hash;
        /// <summary>
        /// Reset to 0 at the start of every attempt, so it counts only the current try.
        /// </summary>
        public long byteLoaded;
        /// <summary>
        /// 0 means unknown and triggers a HEAD request; a negative value means the length is
        /// unknown and the body is read until the stream ends.
        /// </summary>
        public long byteTotal;
        public string path;
        public bool atomic = false;
        public bool clean = true;

        public int errno { get; private set; }
        public string errmsg { get; private set; }

        /// <summary>
        /// Total number of attempts, 1 by default; a value of 0 or below skips the download loop,
        /// yet begin still marks done and sends the final callback with errno unchanged.
        /// </summary>
        int _retry = 1;
        ProgressCallback _progress;
        /// <summary>
        /// Written by Abort on the caller's thread and read by the worker between chunks and
        /// between attempts.
        /// </summary>
        bool _aborted = false;
        LoadThreadPolicy _policy;

        public void MarkDone()
        {
            done = true;
        }

        public bool done
        {
            get;
            private set;
        }

        void IRemoteFileLoader.RetryCount(int v)
        {
            _retry = v;
        }

        void IRemoteFileLoader.Abort()
        {
            _aborted = true;
        }

        void IRemoteFileLoader.SetThreadPolicy(LoadThreadPolicy p)
        {
            _policy = p;
        }

        /// <summary>
        /// Copies the request into the loader and returns this, so construction and configuration
        /// can be chained as new CompatibleHttp_File().Set(req).
        /// </summary>
        public CompatibleHttp_File Set(Req_File req)
        {
            this.url = req.url;
            this.path = req.saveFile;
            this.hash = req.fileHashCode;
            this.atomic = req.atomic;
            this.byteTotal = req.fileSize;
            this.clean = true;
            return this;
        }

        /// <summary>
        /// Builds the save path by appending the asset's relative file path to the persistent cache
        /// path; the atomic flag is left as it was.
        /// </summary>
        public CompatibleHttp_File Set(Req_AssetFile req)
        {
            var f = req.asset;
            this.url = req.url;
            this.path = FileTools.persistentCachePath + f.filePath;
            this.hash = f.hashCode;
            this.byteTotal = f.fileSize;
            this.clean = true;
            return this;
        }

        public void Load()
        {
            // A Pooling policy uses ThreadSystem.Run; every other policy uses RunClean.
            if(_policy == LoadThreadPolicy.Pooling)
                pure.utils.task.ThreadSystem.Run(begin);
            else
                pure.utils.task.ThreadSystem.RunClean(begin);
        }

        public void SetProgress(ProgressCallback cb)
        {
            _progress = cb;
        }

        /// <summary>
        /// Runs on the worker thread. One pooled buffer is shared by all attempts. Error state is
        /// cleared before each try, and the loop stops at the first success or once Abort has been
        /// called. The final callback fires before the buffer goes back to the pool.
        /// </summary>
        void begin()
        {
            byte[] buffer = RemoteBufferPool.Obtain();

            for (int n = 0; n < _retry; n++)
            {
                done = false;
                errno = 0;
                errmsg = string.Empty;

                // Leaves errno at 0 on success, including when FileRotate finds nothing to fetch,
                // and at -1 with a message on any failure.
                download(buffer);
                if (errno == 0)
                    break;
                if (_aborted)
                    break;
            }

            // finish.
            done = true;
            if (_progress != null) _progress(0, true);
            RemoteBufferPool.Release(buffer);
        }

        void download(byte[] buffer)
        {
            System.Net.HttpWebRequest req = null;
            System.Net.WebResponse rep = null;
            try
            {
                // A bare file name has no directory part and fails here with errno -1 instead of
                // writing into the working directory.
                string root = System.IO.Path.GetDirectoryName(path);
                if (string.IsNullOrEmpty(root))
                {
                    errno = -1;
                    errmsg = string.Format("saveFile[{0}] is null", path);
                    return;
                }
                if (!System.IO.Directory.Exists(root))
                    System.IO.Directory.CreateDirectory(root);

                var rotate = new FileRotate(path, hash);
                // A true result ends the attempt with errno 0, so it counts as success without any
                // network request.
                if (rotate.Rotate())
                    return;

                // Both names take the hash's string form after a dot, so the server copy and the
                // local temp file are tied to this exact content.
                string requestFile = $"{url}.{hash}";
                string saveFile = $"{path}.{hash}";

                // Queries the server only when the size is unknown; a failed HEAD request throws
                // into the catch below and fails this attempt.
                if (byteTotal == 0)
                    byteTotal = get_filelength(requestFile);

                // When byteTotal is still zero after that, nothing is fetched and errno stays 0.
                // An unknown length (below zero) is fetched until the stream ends.
                byteLoaded = 0;
                if (byteLoaded < byteTotal || byteTotal < 0)
                {
                    req = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(requestFile);
                    rep = req.GetResponse();
                    // OpenOrCreate can reuse a leftover temp file, which is why the stream is
                    // rewound and truncated before writing.
                    using (var fs = new System.IO.FileStream(saveFile, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write))
                    {
                        using (var rs = rep.GetResponseStream())
                        {
                            if (rs == null)
                            {
                                errno = -1;
                                errmsg = "HttpWebRequest.GetResponseStream() Fail";
                                return;
                            }
                            fs.Seek(0, System.IO.SeekOrigin.Begin);
                            fs.SetLength(0);
                            var md5 = System.Security.Cryptography.MD5.Create();
                            int sz;
                            // Read returns 0 only at the end of the stream, so chunks are written
                            // and hashed in arrival order until then.
                            while ((sz = rs.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                if (_aborted)
                                {
                                    errno = -1;
                                    errmsg = "Aborted";
                                    break;
                                }
                                fs.Write(buffer, 0, sz);
                                md5.TransformBlock(buffer, 0, sz, null, 0);
                                this.byteLoaded += sz;
                                // Passes the chunk size, not a running total; callers that need
                                // progress must add the values up themselves.
                                if (_progress != null) _progress(sz, false);
                            }
                            md5.TransformFinalBlock(buffer, 0, 0);
                            // Relies on HashCode's conversion from the 16-byte MD5 digest so that
                            // it can be compared with the expected hash.
                            var code = (HashCode)md5.Hash;
                            md5.Clear();
                            rs.Close();
                            // On a mismatch the "path.hash" temp file is deleted, so the next
                            // attempt does not rotate it in.
                            if (code != hash)
                            {
                                errno = -1;
                                errmsg = string.Format("src:{0}.hash={1}\r\n:dst:{2}.hash={3}",
                                    requestFile, hash, saveFile, code);
                                fs.Close();
                                System.IO.File.Delete(saveFile);
                                return;
                            }
                            fs.Close();
                            // A fresh FileRotate is used after the file is closed, so the
                            // completed temp file is not still held open.
                            rotate = new FileRotate(path, hash);
                            rotate.Rotate();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the HEAD request, the GET request or file I/O, becomes errno
                // -1, and begin may then retry.
                errno = -1;
                errmsg = string.Format("File Aysn Error: url={0}\r\ntotalLength={1}\r\nmessage={2}",
                    this.url, this.byteTotal, ex);
            }
            finally
            {
                if (req != null) req.Abort();
                if (rep != null) rep.Close();
                // done is set here only when no further attempt follows; otherwise begin sets it
                // after the last try.
                this.done = errno == 0 || _aborted;
            }
        }

        /// <summary>
        /// Sends a HEAD request and returns the response's Content-Length, which the library gives
        /// as -1 when the server sends none. Exceptions are not caught here and pass through to the
        /// caller.
        /// </summary>
        static long get_filelength(string url)
        {
            long len;
            System.Net.HttpWebRequest req = null;
            System.Net.WebResponse rep = null;
            try
            {
                req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                req.Method = "HEAD";
                rep = req.GetResponse();
                len = rep.ContentLength;
            }
            finally
            {
                if (req != null) req.Abort();
                if (rep != null) rep.Close();
            }
            return len;
        }
    }
}
