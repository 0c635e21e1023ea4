/*
 * Downloads one file from an OSS bucket on a worker thread into a local path, checking it by MD5.
 * Set copies the target path, expected hash and size from a plain or asset file request, and must
 * run before Load. Load starts begin on a pooled or a clean thread, depending on the thread
 * policy. begin borrows a shared buffer, calls download up to _retry times with errno, errmsg and
 * done reset each time, then sets done and fires the progress callback with its final flag.
 * download streams into a side file named after path and hash, then passes path and hash to
 * FileRotate.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using pure;
using pure.assetdb;
using pure.net.http;
using pure.utils.fileTools;
using pure.utils.mathTools;
using pure.utils.task;
using Aliyun.OSS;

namespace game.net
{
    internal class FileLoader_Oss : IRemoteFileLoader
    {
        internal bool clean = true;
        internal HashCode hash;
        internal Int64 byteLoaded;
        internal Int64 byteTotal;
        internal String path;
        private Boolean _aborted;
        private LoadThreadPolicy _policy;
        private ProgressCallback _progress;
        private OssService _oss;
        private String _objectName;
        /// <summary>
        /// This is the number of download attempts. It defaults to one, and RetryCount changes it.
        /// </summary>
        private Int32 _retry = 1;
        public Int32 errno { get; private set; }
        public String errmsg { get; private set; }
        public Boolean done { get; private set; }
        public void MarkDone() { done = true; }
        public void RetryCount(Int32 v) { _retry = v; }
        /// <summary>
        /// Abort only sets a flag. The copy loop checks it once per block, and begin stops retrying
        /// once it is set.
        /// </summary>
        public void Abort() { _aborted = true; }
        void IRemoteFileLoader.SetThreadPolicy(LoadThreadPolicy p) { _policy = p; }
        void IRemoteFileLoader.SetProgress(ProgressCallback cb) { _progress = cb; }
        public FileLoader_Oss Set(Req_File req, OssService o)
        {
            path = req.saveFile;
            hash = req.fileHashCode;
            byteTotal = req.fileSize;
            _oss = o;
            _objectName = o.objectName;
            clean = true;
            return this;
        }
        public FileLoader_Oss Set(Req_AssetFile req, OssService o)
        {
            IFileAsset asset = req.asset;
            // Asset requests save under the persistent cache path joined with the asset's relative
            // file path.
            path = FileTools.persistentCachePath + asset.filePath;
            hash = asset.hashCode;
            byteTotal = asset.fileSize;
            _oss = o;
            _objectName = o.objectName;
            clean = true;
            return this;
        }
        public void Load()
        {
            if (_policy == LoadThreadPolicy.Pooling)
            {
                ThreadSystem.Run(begin);
            }
            else
            {
                ThreadSystem.RunClean(begin);
            }
        }
        private void begin()
        {
            Byte[] buffer = RemoteBufferPool.Obtain();
            for (Int32 i = 0; i < _retry; ++i)
            {
                errmsg = String.Empty;
                errno = 0;
                done = false;
                download(buffer);
                // The loop stops after a success or an abort; any other failure with attempts left
                // tries again with the same buffer.
                if (errno == 0 || _aborted) break;
            }
            done = true;
            // A zero count with the true flag signals completion to the progress callback, whether
            // the download succeeded, failed or was aborted.
            _progress?.Invoke(0, true);
            RemoteBufferPool.Release(buffer);
        }
        private void download(Byte[] buffer)
        {
            try
            {
                String directory = Path.GetDirectoryName(path);
                // A path with no directory part cannot be saved, so the attempt fails at once
                // without touching the network.
                if (String.IsNullOrEmpty(directory))
                {
                    errno = -1;
                    errmsg = String.Format("saveFile[{0}] is null", path);
                    return;
                }
                if (Directory.Exists(directory) == false)
                {
                    Directory.CreateDirectory(directory);
                }
                // When FileRotate reports true, the attempt ends here with errno still 0, so
                // nothing is downloaded.
                if (new FileRotate(path, hash).Rotate())
                {
                    return;
                }
                byteLoaded = 0;
                // Data goes to a side file named path.hash, and the bucket object is looked up as
                // objectName.hash; for example, path a/b.bin with hash H writes a/b.bin.H.
                String dstFile = String.Format("{0}.{1}", path, hash);
                String objectFile = String.Format("{0}.{1}", _objectName, hash);
                // A new client is built on each attempt from the endpoint and key pair in the OSS
                // service settings.
                OssClient osc = new OssClient(_oss.endpoint, _oss.accessKeyId, _oss.accessKeySecret);
                OssObject oso = osc.GetObject(_oss.bucketName, objectFile);
                using (FileStream fs = new FileStream(dstFile, FileMode.OpenOrCreate, FileAccess.Write))
                using (Stream rs = oso.Content)
                {
                    fs.Seek(0, SeekOrigin.Begin);
                    // Truncating matters because OpenOrCreate may reuse a longer file left by an
                    // earlier attempt.
                    fs.SetLength(0);
                    MD5 md5 = MD5.Create();
                    for (Int32 cnt = rs.Read(buffer, 0, buffer.Length); cnt != 0; cnt = rs.Read(buffer, 0, buffer.Length))
                    {
                        // An abort returns with the partial side file left on disk and errno still
                        // 0; finally then sets done, and begin stops retrying.
                        if (_aborted)
                        {
                            return;
                        }
                        fs.Write(buffer, 0, cnt);
                        byteLoaded += cnt;
                        // MD5 is fed block by block as data is written, so the file needs no
                        // second pass to be checked.
                        md5.TransformBlock(buffer, 0, cnt, null, 0);
                        _progress?.Invoke(cnt, false);
                    }
                    // An empty final block completes the digest without adding data.
                    md5.TransformFinalBlock(buffer, 0, 0);
                    HashCode hashCode = md5.Hash;
                    // On mismatch the downloaded file is deleted, so no retry rotates it in.
                    if (hashCode != hash)
                    {
                        errno = -1;
                        errmsg = String.Format("{0}.hash={1}\r\n{2}.hash={3}", path, hashCode, _oss.bucketName, hash);
                        fs.Close();
                        File.Delete(dstFile);
                        return;
                    }
                    // The stream is closed before rotating, so the side file is no longer held
                    // open by this writer.
                    fs.Close();
                    new FileRotate(path, hash).Rotate();
                }
            }
            catch (Exception e)
            {
                // Any exception, from the network or the disk, becomes errno -1, and its message
                // is kept for the caller.
                errno = -1;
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
