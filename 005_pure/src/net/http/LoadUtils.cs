/*
 * Two HTTP loaders built on HttpWebRequest. FileLoader_Http runs on a ThreadSystem thread and
 * fetches url.hash into the temp file path.hash, hashing it with MD5 as it goes. On a hash match
 * it hands the file to FileRotate; it retries up to the set count and reports progress per chunk.
 * MemoryLoader_Http is an ILoadRunner whose Start coroutine launches a thread that sends a GET or
 * POST and buffers the whole body in memory, then passes itself to the request's Complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using pure.assetdb;
using pure.database.structure;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.json;
using pure.utils.mathTools;
using pure.utils.task;

namespace pure.net.http
{
    public class FileLoader_Http : IRemoteFileLoader
    {
        public string     url;
        public HashCode   hash;
        public long       byteLoaded;
        public long       byteTotal;
        public string     path;
        public bool       atomic;
        public bool       clean = true;
        public int        errno   { get; private set; }
        public string     errmsg  { get; private set; }

        private ProgressCallback _progress;
        private bool             _aborted;
        /// <summary>
        /// One attempt unless RetryCount raises it.
        /// </summary>
        private int              _retry = 1;
        public  bool             done { get; private set; }

        /// <summary>
        /// Chooses between ThreadSystem.Run and RunClean in Load.
        /// </summary>
        private LoadThreadPolicy _policy;

        public void MarkDone()
        {
            done = true;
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
            this._policy = p;
        }
        
        /// <summary>
        /// Copies target, expected hash and size from the request and returns this so it can be
        /// chained after construction.
        /// </summary>
        public FileLoader_Http Set(Req_File req)
        {
            url       = req.url;
            path      = req.saveFile;
            hash      = req.fileHashCode;
            atomic    = req.atomic;
            byteTotal = req.fileSize;
            clean     = true;
            return this;
        }

        public FileLoader_Http Set(Req_AssetFile req)
        {
            IFileAsset asset = req.asset;
            url       = req.url;
            // The save path is the persistent cache path joined with the asset's relative file
            // path, with no separator added here.
            path      = FileTools.persistentCachePath + asset.filePath;
            hash      = asset.hashCode;
            byteTotal = asset.fileSize;
            clean     = true;
            return this;
        }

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

        public void SetProgress(ProgressCallback cb)
        {
            this._progress = cb;
        }

        /// <summary>
        /// The pooled buffer is shared by all attempts and returned once at the end. Each attempt
        /// first resets done and the error state, and the loop stops on success or abort, so errno
        /// and errmsg describe only the last attempt.
        /// </summary>
        private void begin()
        {
            byte[] bytes = RemoteBufferPool.Obtain();
            for (int nRetry = 0; nRetry < this._retry; ++nRetry)
            {
                done = false;
                errno = 0;
                errmsg = string.Empty;
                download(bytes);
                if (errno == 0 || _aborted)
                {
                    break;
                }
            }

            // As in the bucket loader, done is set here after the last attempt; download's finally
            // sets it only when no further attempt follows.
            done = true;
            // Progress calls carry the bytes of one chunk; this final call with 0 and true marks
            // the end whether the load succeeded or not.
            this._progress?.Invoke(0, true);
            RemoteBufferPool.Release(bytes);
        }

        private void download(byte[] buffer)
        {
            HttpWebRequest http = null;
            WebResponse response = null;
            try
            {
                // A bare file name gives no directory, which is treated as a missing save path.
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
                // A true result ends the attempt with errno still 0, so begin counts it as success
                // without sending any request.
                if (fr.Rotate())
                {
                    return;
                }

                // Server path and local temp file both carry the hash suffix, e.g. url "a/b.dat"
                // with hash h requests "a/b.dat.h".
                string rqUrl = $"{url}.{hash}";
                string saveFile = $"{path}.{hash}";
                if (byteTotal == 0)
                {
                    // A size of 0 triggers a HEAD request; a server that omits Content-Length
                    // yields -1.
                    byteTotal = get_filelength(rqUrl);
                }
                this.byteLoaded = 0L;
                // Always false after a reset unless byteTotal is 0, so an empty file is skipped with
                // errno 0 and nothing is written; an unknown size (-1) is fetched until the stream ends.
                if (byteLoaded >= byteTotal && byteTotal >= 0)
                {
                    return;
                }

                http = (HttpWebRequest)WebRequest.Create(rqUrl);
                response = http.GetResponse();
                // OpenOrCreate followed by Seek and SetLength(0) drops whatever an earlier attempt
                // left in the temp file.
                using (FileStream fs = new FileStream(saveFile, FileMode.OpenOrCreate, FileAccess.Write))
                using (Stream rsFile = response.GetResponseStream())
                {
                    if (rsFile == null)
                    {
                        errno = -1;
                        errmsg = $"HttpWebRequest.GetResponseStream() Fail";
                        return;
                    }
                    
                    fs.Seek(0, SeekOrigin.Begin);
                    fs.SetLength(0);
                    MD5 md = MD5.Create();
                    
                    for (int saveLength; (saveLength = rsFile.Read(buffer, 0, buffer.Length)) != 0;)
                    {
                        // Abort stops reading with errno -1; the hash check below still runs on
                        // the bytes written so far.
                        if (_aborted)
                        {
                            errno = -1;
                            errmsg = $"Aborted";
                            break;
                        }

                        fs.Write(buffer, 0, saveLength);
                        // The MD5 is fed the same chunks as the file, so no second pass over the
                        // file is needed.
                        md.TransformBlock(buffer, 0, saveLength, null, 0);
                        byteLoaded += saveLength;
                            
                        this._progress?.Invoke(saveLength, false);
                    }

                    md.TransformFinalBlock(buffer, 0, 0);
                    HashCode hashdown = (HashCode)md.Hash;
                    md.Clear();
                    rsFile.Close();
                    // On mismatch the temp file is deleted, so the next attempt cannot rotate it in.
                    if (hashdown != hash)
                    {
                        errno = -1;
                        errmsg = $"src:{rqUrl}.hash={hash}\r\n:dst:{saveFile}.hash={hashdown}";
                        fs.Close();
                        File.Delete(saveFile);
                        return;
                    }

                    fs.Close();
                    // FileRotate runs again on the verified temp file; its result is not checked.
                    new FileRotate(path, hash).Rotate();
                }
            }
            catch (Exception e)
            {
                // Any exception, including from the HEAD request or directory creation, becomes
                // errno -1 for this attempt.
                errno = -1;
                errmsg = $"File Aysn Error: url={url}\r\ntotalLength={byteTotal}\r\nmessage={e}";
            }
            finally
            {
                // Runs on every path, so the connection is released even on an early return or an
                // exception.
                if (http != null)
                {
                    http.Abort();
                }

                if (response != null)
                {
                    response.Close();
                }

                done = errno == 0 || _aborted;
            }
        }
        
        /// <summary>
        /// Sends a HEAD request and returns Content-Length; exceptions are not caught here and
        /// reach download's catch.
        /// </summary>
        private static long get_filelength(string url)
        {
            long length;
            HttpWebRequest http = null;
            WebResponse response = null;
            try
            {
                http = (HttpWebRequest)WebRequest.Create(url);
                http.Method = "HEAD";
                response = http.GetResponse();
                length = response.ContentLength;
            }
            finally
            {
                if (http != null)
                {
                    http.Abort();
                }

                if (response != null)
                {
                    response.Close();
                }
            }

            return length;
        }
    }

    /// <summary>
    /// Downloads the whole response for a Request into data; LoadUnit drives it through Start and
    /// disposes it after each attempt.
    /// </summary>
    public class MemoryLoader_Http : IRemoteMemoryLoader, ILoadRunner
    {
        public   bool  error  { get; private set; }
        /// <summary>
        /// Never fatal, so LoadUnit retries a failed attempt until its limit.
        /// </summary>
        public   bool  fatal { get { return false; } }
        public long byteLoaded    { get; set; }
        public   long  byteTotal  { get; set; }
        public   byte[] data { get; private set; }

        private bool _cancel;
        private bool _done;
        private readonly Request _request;
        private string _contentType;

        /// <summary>
        /// Decodes data with the charset named in Content-Type, else UTF8; empty data gives an
        /// empty string.
        /// </summary>
        public string text
        {
            get
            {
                if (this.data.Length != 0)
                {
                    Encoding encoding = get_encoder();
                    return encoding.GetString(data, 0, this.data.Length);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Takes the text after the first '=' that follows "charset", trims spaces and quotes, and
        /// cuts it at ';'. For "text/plain; charset=ISO-8859-1" it asks for ISO-8859-1, and
        /// "charset=utf-8; x=y" gives utf-8. An unknown name logs a warning and falls back to UTF8.
        /// </summary>
        private Encoding get_encoder()
        {
            if (!string.IsNullOrEmpty(_contentType))
            {
                int charSetPos = _contentType.IndexOf("charset", StringComparison.OrdinalIgnoreCase);
                if (charSetPos > -1)
                {
                    int equalsPos = _contentType.IndexOf('=', charSetPos);
                    if (equalsPos > -1)
                    {
                        string cs = _contentType.Substring(equalsPos + 1).Trim().Trim(new[] {'\'', '"'}).Trim();
                        int semiColonPos = cs.IndexOf(';');
                        if (semiColonPos > -1)
                        {
                            cs = cs.Substring(0, semiColonPos);
                        }
                        try
                        {
                            return Encoding.GetEncoding(cs);
                        }
                        catch (ArgumentException e)
                        {
                            // Fall back to UTF8
                            GlobalLogger.Warn($"Unsupported encoding '{cs}': {e.Message}");
                        }
                        catch (NotSupportedException e)
                        {
                            // Fall back to UTF8
                            GlobalLogger.Warn($"Unsupported encoding '{cs}': {e.Message}");
                        }
                    }
                }
            }

            // Use UTF8 as a default
            return Encoding.UTF8;
        }

        public MemoryLoader_Http(Request req)
        {
            _request = req;
            // Starts at 1 so progress reads 0 of 1 until the response sets the real length.
            byteTotal = 1;
        }

        /// <summary>
        /// Yields one frame, runs download on a worker thread, then polls _done every frame.
        /// Because download sets _done in its finally, the wait also ends on failure. Complete is
        /// called only when no error was recorded.
        /// </summary>
        public IEnumerator Start()
        {
            yield return null;
            
            ThreadSystem.Run(download);
            while (!_done)
            {
                yield return null;
            }

            if (!error && _request is IRemoteRequest runner)
            {
                runner.Complete(this);
            }
        }

        private void download()
        {
            string url = _request.url;
            try
            {
                HttpWebRequest http = (HttpWebRequest)WebRequest.Create(url);
                http.Credentials = CredentialCache.DefaultCredentials;
                // ContentType starts as text/plain and is replaced only when a form body is built.
                http.ContentType = "text/plain";
                
                post(http);
                response(http);
            }
            catch (Exception e)
            {
                error = true;
                GlobalLogger.Error($"[ERROR] [{url}] , {e}");
            }
            finally
            {
                _done = true;
            }
        }

        /// <summary>
        /// Read mode throws, which download records as an error.
        /// </summary>
        private void post(WebRequest http)
        {
            if (_request.mode == LoadMode.Read)
            {
                throw new Exception($"{_request} {_request.url} not support load from file ");
            }
            if (_request.method == HttpMethod.Get)
            {
                http.Method = "GET";
            }
            else
            {
                http.Method = "POST";

                // The buffer is built before GetRequestStream because get_post_buffer sets
                // ContentType, which cannot change once the request stream is open.
                byte[] buffer = get_post_buffer(http);
                using (Stream rs = http.GetRequestStream())
                {
                    rs.Write(buffer, 0, buffer.Length);
                }
            }
        }

        private byte[] get_post_buffer(WebRequest web)
        {
            // A form that is not a JsonNode sends an empty POST body.
            JsonNode obj = _request.form as JsonNode;
            if (obj == null)
            {
                return ZeroBuffer<byte>.Buffer;
            }
            if (_request.formType == FormType.Json)
            {
                web.ContentType = "application/json";
                return Encoding.UTF8.GetBytes(obj.ToString());
            }
            web.ContentType = $"application/x-www-form-urlencoded";
            StringBuilder str = new StringBuilder();
            // wroteField marks whether a field was written already, so '&' goes only between
            // fields.
            bool wroteField = false;
            foreach (KeyValuePair<string, JsonNode> kv in obj)
            {
                if (wroteField)
                {
                    str.Append("&");
                }
                wroteField = true;

                // Each value is cast to string and both key and value are escaped, e.g.
                // {"a":"1","b":"x y"} gives "a=1&b=x%20y".
                string val = (string)kv.Value;
                str.AppendFormat("{0}={1}", Uri.EscapeDataString(kv.Key), Uri.EscapeDataString(val));
            }

            string data = str.ToString();
            return Encoding.UTF8.GetBytes(data);
        }

        private void response(WebRequest http)
        {
            using (HttpWebResponse response = (HttpWebResponse)http.GetResponse())
            {
                using (Stream rs = response.GetResponseStream())
                {
                    if (rs == null)
                    {
                        throw new Exception($"Respsonce Stream is null");
                    }
                    // Content-Length is -1 when absent (e.g. chunked); then the body is read until
                    // the stream ends and its length becomes the total.
                    this.byteTotal    = response.ContentLength;
                    _contentType      = response.ContentType;
                    
                    this.byteLoaded   = 0L;

                    byte[] bytes = new byte[4096];
                    // The stopwatch restarts after each chunk, so any gap over 5000 ms between
                    // reads throws "timeout".
                    System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                    MemoryStream ns = new MemoryStream();
                    // With a known length, reading stops there, so the body must match
                    // Content-Length exactly.
                    while (this.byteTotal < 0 || this.byteLoaded < this.byteTotal)
                    {
                        if (_cancel)
                        {
                            // Cancellation returns without setting data or error.
                            return;
                        }

                        int size = rs.Read(bytes, 0, bytes.Length);
                        if (size <= 0)
                        {
                            break;
                        }
                        
                        byteLoaded += size;
                        ns.Write(bytes, 0, size);
                        if (sw.ElapsedMilliseconds > 5000)
                        {
                            throw new Exception("timeout");
                        }
                        sw.Reset();
                        sw.Start();
                    }
                    if (byteTotal < 0)
                    {
                        byteTotal = byteLoaded;
                    }
                    if (byteLoaded != byteTotal)
                    {
                        throw new Exception($"want:{byteTotal}, get:{byteLoaded}");
                    }
                    ns.Seek(0L, SeekOrigin.Begin);
                    data = new byte[ns.Length];
                    // Copies the buffered body into data and throws if fewer bytes come back than
                    // the stated total.
                    if (ns.Read(data, 0, data.Length) != byteTotal)
                    {
                        throw new Exception($"mem want:{byteTotal}, get:{byteLoaded}");
                    }

                    ns.Dispose();
                }
                response.Close();
            }
        }

        void IDisposable.Dispose()
        {
            // Sets the flag read by the download loop, which stops at its next chunk.
            _cancel = true;
        }
    }
}
