/*
 * Downloads an account's record files from the record server on a worker thread and reports
 * progress to a Lua callback from the main-thread ticker. Start runs download on a worker thread
 * and registers the loader as a ticker. The worker fills the record database sheets, writes each
 * record's content to its file, and updates loaded, total, error and done, which Tick reads on
 * every main-thread tick. Once done is set, Tick makes a final callback, releases the Lua function
 * and removes itself from the ticker. On success the database cache is written out; on failure it
 * is reloaded from the cache.
 */
using System;
using System.IO;
using System.Net;
using pure.ticker;
using pure.utils.debug;
using pure.utils.json;
using pure.utils.task;
using pure.utils.fileTools;
using pure.refactor.serialize;
using XLua;

namespace pure.record
{
    internal class RecordLoader : ITicker
    {
        internal int loaded { get; private set; }
        /// <summary>
        /// Starts at 1, so ticks before the response header arrives report 0 of 1. The header then
        /// replaces it with the total byte count expected, including the header's own bytes.
        /// </summary>
        internal int total { get; private set; } = 1;
        internal bool done { get; private set; }
        internal bool error { get; private set; }
        private LuaFunction _call;
        private readonly long _account;
        private readonly RecordDB _dbase;

        internal RecordLoader(long acc, LuaFunction call)
        {
            _account = acc;
            _call = call;
            _dbase = RecordManager.dbase;
        }

        internal void Start()
        {
            // The worker and the ticker run at the same time, and the ticker keeps polling the
            // progress fields until download sets done in its finally block.
            ThreadSystem.Run(download);
            GameTicker.mainThreadTicker.Add(this);
        }

        void ITicker.Tick(double now)
        {
            if (done)
            {
                if (_call != null)
                {
                    // In the final call the first argument 1 marks completion and the second is 1
                    // on error, 0 on success. Progress calls below pass 0 followed by loaded and
                    // total bytes.
                    _call.Action<int, int, int>(1, error ? 1 : 0,1);
                    _call.Dispose();
                    _call = null;
                }
                GameTicker.mainThreadTicker.Remove(this);
            }
            else if (_call != null)
                _call.Action<int, int, int>(0, loaded, total);
        }

        unsafe void download()
        {
            HttpWebRequest req = null;
            WebResponse response = null;
            var url = string.Format("{0}download_file?t={1}", RecordManager.SERVER_URL, SystemTime.GetTimeStamp());
            try
            {
                req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Method = "POST";
                req.Credentials = CredentialCache.DefaultCredentials;
                using (Stream stream = req.GetRequestStream())
                {
                    var body = StringConvert.GetByte(new JsonObject()
                    {
                        { "type", 0 },
                        { "accountId", _account },
                        { "recId", 0 },
                        { "sceneId", 0 },
                        { "recursive", true },
                    }.ToString());
                    stream.Write(body, 0, body.Length);
                }
                // The database is emptied before the response is read, so the sheets hold only
                // records from this download. The finally block restores it from the cache if
                // anything fails.
                _dbase.Clear();
                response = req.GetResponse();
                using (Stream stream = response.GetResponseStream())
                {
                    if (stream == null)
                    {
                        return;
                    }
                    var buffer = new byte[4096];

                    using (stream)
                    {
                        // The response starts with an 8-byte header holding total size and record
                        // count, then each record has a 29-byte head followed by its content
                        // bytes. Example: one record with 100 content bytes gives total 8 + 29 +
                        // 100 = 137.
                        readFully(stream, buffer, 8); //read total file size
                        total = BitConverter.ToInt32(buffer, 0);
                        var count = BitConverter.ToInt32(buffer, 4);
                        loaded += 8;
                        for (var i = 0; i < count; i++)
                        {
                            // The head is 1 type byte, three 8-byte longs for account, record and
                            // scene, and a 4-byte content length: 1 + 24 + 4 = 29.
                            int l = readFully(stream, buffer, 29); // read head
                            loaded += l;
                            int flen;
                            RecordVO vo;
                            fixed (byte* p = buffer)
                            {
                                var reader = new UnsafeByteReader(p, 0, 29);
                                var type = (RecType)reader.ReadByte();
                                var rec = new RecordVO.Info()
                                {
                                    account = reader.ReadLong(),
                                    rec = reader.ReadLong(),
                                    scene = reader.ReadLong()
                                };
                                vo = RecordVO.Instantiate(type, rec);
                                _dbase.GetSheet(type).Add(vo);
                                flen = reader.ReadInt(); // read content length
                            }
                          
                            var of = vo.fileURI;
                            // Deleting first matters because OpenOrCreate does not truncate, so a
                            // longer old file would keep its trailing bytes after the new content.
                            if(File.Exists(of)) File.Delete(of);
                            var dir = FileTools.GetFolder(of);
                            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                            using (var os = new FileStream(of, FileMode.OpenOrCreate, FileAccess.Write))
                            {
                                while (flen > 0)
                                {
                                    // Reads at most the remaining content length, so it never
                                    // reads into the next record's head. A read of zero before
                                    // flen reaches 0 means the stream ended early.
                                    l = stream.Read(buffer, 0, Math.Min(flen, buffer.Length));
                                    if (l <= 0) throw new EndOfStreamException();
                                    flen -= l;
                                    loaded += l;
                                    os.Write(buffer, 0, l);
                                }
                            }
                        }
                        stream.Close();
                        // A mismatch between declared and counted bytes marks the load as failed,
                        // which makes the finally block reload the cache.
                        if (total != loaded)
                        {
                            GlobalLogger.Error($"file size {total} != {loaded}");
                            error = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalLogger.Error($"File AysnError: url={url}\r\ntotalLength={total}\r\nmessage={e}");
                error = true;
            }
            finally
            {
                if (req != null)
                    req.Abort();
                if (response != null)
                    response.Close();
                // Runs after success, after failure, and after the early return on a null stream.
                // done is set last, so Tick only sees completion once the cache has been written
                // or reloaded.
                if (!error) _dbase.WriteCache();
                else _dbase.ReadCache();
                done = true;
            }
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked. It either fills exactly
        /// count bytes from the start of buf and returns count, or throws EndOfStreamException.
        /// </summary>
        private static int readFully(Stream stream, byte[] buf, int count)
        {
            var off = 0;
            while (off < count)
            {
                var n = stream.Read(buf, off, count - off);
                if (n <= 0) throw new EndOfStreamException();
                off += n;
            }
            return count;
        }
    }
}
