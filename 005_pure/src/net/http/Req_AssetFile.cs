/*
 * Request for one asset file, addressed under ResourceRoot and optionally routed through the
 * configured storage service; completion marks the asset as persisted and counts it on the
 * AssetDB.
 */
namespace pure.net.http
{
    using assetdb;
    using System;
    using oss;
    using utils.debug;

    public class Req_AssetFile : Request
    {
        event Action<LoadStatus> _events;
        readonly AssetDB _db;

        public IFileAsset asset { get; }

        public Req_AssetFile(IFileAsset a, AssetDB db)
        {
            asset = a;
            _db = db;
            url = $"{RemoteAssetSite.ResourceRoot}/{a.filePath}";
            fileSize = a.fileSize;
            version = (int)a.version;
            if( (storage = RemoteAssetSite.GetStorage()) != null)
            {
                storage.SetVersion(a.version).SetName(RemoteAssetSite.ObjectName(a.filePath));
            }
        }

        /// <summary>
        /// Removing before adding means that registering the same delegate twice leaves a single
        /// subscription.
        /// </summary>
        public void AddListener(Action<LoadStatus> act)
        {
            _events -= act;
            _events += act;
        }

        public void HandlerComplete()
        {
            asset.storge = AssetStorge.Persist;
            _db.streamLoaded++;

            // Listeners run before isDone is set, while HandleError sets isDone first.
            if (_events != null) _events(LoadStatus.Complete);
            isDone = true;
        }

        public override void HandleError()
        {
            isDone = true;
            error = true;
            if (_events != null) _events(LoadStatus.Error);
        }

        /// <summary>
        /// Plain HTTP is used when no storage service was found at construction.
        /// </summary>
        public override ILoadRunner CreateRunner()
        {
            if(storage == null)
            {
                return new HttpAsset(this).AppendVesion();
            }
            return storage.GetAsset(this);
        }
    }
}
