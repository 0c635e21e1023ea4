/*
 * Sends a batch of records to the server in one POST. Once the server answers with err_code 0, it
 * sets each record's server version equal to its local version and saves the database cache. The
 * request body is a header holding the timestamp and the record count, followed by one block per
 * record written by RecordVO.Upload. Any exception along the way is logged and sets the error
 * flag, and no versions change.
 */
using System;
using System.IO;
using System.Net;
using pure.refactor.serialize;
using pure.ticker;
using pure.utils.debug;
using pure.utils.json;

namespace pure.record
{
    struct RecTask_Upload
{
    bool error{set { _error = value; } }
    bool _error;
    internal RecTask_Upload(System.Collections.Generic.List<RecordVO> list,RecordDB db)
    {
        _list = list;
        _error = false;
        _dbase = db;
    }

    readonly System.Collections.Generic.List<RecordVO> _list;
    readonly RecordDB _dbase;
    internal unsafe void Start()
    {
        try
        {
            // An empty batch sends nothing and leaves the database untouched.
            if (_list.Count == 0) return;
            // The same timestamp goes into both the query string and the body header.
            var ms= SystemTime.GetTimeStamp();
            var file = string.Format("{0}upload_file?t={1}",RecordManager.SERVER_URL,ms.ToString());
            HttpWebRequest request=(HttpWebRequest)WebRequest.Create(file);
            request.ContentType = "application/octet-stream";
            request.Method ="POST";
            request.Credentials = CredentialCache.DefaultCredentials;
            using(Stream write=request.GetRequestStream())
            {
                byte [] bins=new byte[128];
                fixed (byte* b = bins)
                {
                    UnsafeByteWriter w=new UnsafeByteWriter(b,128);
                    w.WriteLong(ms);
                    w.WriteInt(_list.Count);
                    write.Write(bins, 0, w.Length);
                }
                for (int i = 0; i < _list.Count; i++)
                {
                    _list[i].Upload(write);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                Stream stream = response.GetResponseStream();
                if (stream == null)
                {
                    throw new Exception(string.Format("upload rec vo to {0} error,no repsonse result",file));
                }
                using (stream)
                {
                    using (var read=new StreamReader(stream))
                    {
                        // Any err_code other than 0 becomes an exception, so the version update
                        // below is skipped.
                        int code = (int)Json.Parse(read.ReadToEnd())["err_code"];
                        if (code != 0)
                        {
                            throw new Exception(string.Format("upload rec vo to {0} error, err_code:{1}",file,code.ToString()));
                        }
                    }
                }
            }
            // Runs only after an accepted reply, so serverVer catches up with localVer only for
            // batches the server confirmed.
            for (int i = 0; i < _list.Count; i++)
            {
                _list[i].serverVer = _list[i].localVer;
            }
            _dbase.MarkDirty();
            _dbase.WriteCache();
        } catch (Exception ex)
        {
            GlobalLogger.Error(string.Format("upload error\r\n {0}",ex));
            this.error = true;
        }
    }
}
}
