/*
 * Storage service built from an OssSetting that hands out loaders for either plain HTTP or the OSS
 * SDK. Each factory returns the HTTP variant when byUrl is nonzero and the OSS variant otherwise.
 * SetName stores the object key that the OSS loaders read and that GetUniqueId returns.
 */
using game.entry.compatible;
using pure.net.http;

namespace game.net
{
    public class OssService : IStorageService
    {
        private readonly OssSetting _set;
        public string endpoint
        {
            get { return _set.endpoint; }
        }

        public string bucketName
        {
            get { return _set.bucketName; }
        }

        public string accessKeyId
        {
            get { return _set.accessKeyId; }
        }

        public string accessKeySecret
        {
            get { return _set.accessKeySecret; }
        }

        public int byUrl
        {
            get { return _set.byUrl; }
        }

        /// <summary>
        /// MemoryLoader_Oss copies this field when it is constructed, so SetName must be called
        /// before GetLoader for the name to take effect.
        /// </summary>
        public string objectName;
        public int version;

        public OssService(OssSetting s)
        {
            _set = s;
        }

        IRemoteMemoryLoader IStorageService.GetLoader(Request req)
        {
            if (byUrl != 0)
                return new MemoryLoader_Http(req);
            return new MemoryLoader_Oss(req, this);
        }

        IRemoteFile IStorageService.GetFile(Req_File req)
        {
            if (byUrl != 0)
                return new HttpFile(req);
            return new OssFile(req, this);
        }

        IRemoteFile IStorageService.GetAsset(Req_AssetFile req)
        {
            if (byUrl != 0)
                return new HttpAsset(req);
            return new OssAsset(req, this);
        }

        IRemoteFileLoader IStorageService.GetFileLoader(Req_File req)
        {
            if (byUrl != 0)
                return new CompatibleHttp_File().Set(req);
            return new FileLoader_Oss().Set(req, this);
        }

        /// <summary>
        /// Returns this so that calls can chain, for example SetName followed by GetLoader.
        /// </summary>
        IStorageService IStorageService.SetName(string file)
        {
            objectName = file;
            return this;
        }

        /// <summary>
        /// Returns this without storing v; the version field is not set here.
        /// </summary>
        IStorageService IStorageService.SetVersion(long v)
        {
            return this;
        }

        string IStorageService.GetUniqueId()
        {
            return objectName;
        }
    }
}
