/*
 * Storage service that chooses a loader family on each call. When byUrl is non-zero it returns the
 * HTTP loaders; otherwise it returns the OSS ones bound to this service's settings and objectName.
 * SetName stores the object name that the OSS loaders use and that is returned as the unique id;
 * SetVersion leaves the service unchanged.
 */
using pure.net.http;

namespace pure.net.oss
{
    class Poss_Service: IStorageService
    {
        private readonly Poss_Setting _set;

        internal Poss_Service(Poss_Setting s)
        {
            this._set = s;
        }

        public string endpoint          => _set.endpoint;
        public string bucketName        => _set.bucketName;
        public string accessKeyId       => _set.accessKeyId;
        public string accessKeySecret   => _set.accessKeySecret;
        public int    byUrl             => _set.byUrl;
        /// <summary>
        /// Set through SetName; OSS loaders copy it when they are created, so SetName must come
        /// first.
        /// </summary>
        public string objectName;


        IRemoteMemoryLoader IStorageService.GetLoader(Request req)
        {
            if (byUrl != 0)
            {
                return new MemoryLoader_Http(req);
            }
            return new Poss_MemoryLoader(req, this);
        }

        IRemoteFile IStorageService.GetFile(Req_File req)
        {
            if (byUrl != 0)
            {
                return new HttpFile(req);
            }
            return new Poss_File(req, this);
        }

        IRemoteFile IStorageService.GetAsset(Req_AssetFile req)
        {
            if (byUrl != 0)
            {
                return new HttpAsset(req);
            }
            return new Poss_Asset(req, this);
        }

        IRemoteFileLoader IStorageService.GetFileLoader(Req_File req)
        {
            if (byUrl != 0)
            {
                return new FileLoader_Http().Set(req);
            }
            return new Poss_FileLoader().Set(req, this);
        }

        IStorageService IStorageService.SetName(string file)
        {
            this.objectName = file;
            return this;
        }

        /// <summary>
        /// The version is ignored and the same instance is returned, so calls can be chained.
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
