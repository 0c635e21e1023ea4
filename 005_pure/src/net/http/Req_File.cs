/*
 * Request to download into saveFile, carrying a reload flag and an expected hash; listeners
 * receive only the status, and each delegate is registered at most once.
 */
namespace pure.net.http
{
    using pure.assetdb;
    using pure.utils.mathTools;
    using HashCode = pure.utils.mathTools.HashCode;
    using System;
    using lua;
    using oss;

    public class Req_File : Request
    {
        event Action<LoadStatus> _events;

        public string saveFile { get; }
        public bool fromHead { get; }
        public HashCode fileHashCode { get; }
        public bool atomic;

        public Req_File(string file, bool reload, HashCode hash)
        {
            saveFile = file;
            fromHead = reload;
            fileHashCode = hash;
        }
        public void AddListener(Action<LoadStatus> act)
        {
            _events -= act;
            _events += act;
        }

        /// <summary>
        /// Listeners are notified before isDone becomes true.
        /// </summary>
        public void HandlerComplete()
        {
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
        /// Without a storage service the file is fetched with HttpFile; otherwise the service
        /// supplies the runner.
        /// </summary>
        public override ILoadRunner CreateRunner()
        {
            if(storage == null)
            {
               return new HttpFile(this).AppendVesion();
            }
            return storage.GetFile(this);
        }

        /// <summary>
        /// Drops listeners before the base cleanup, so nothing is notified afterwards.
        /// </summary>
        public override void Dispose()
        {
            _events = null;
            base.Dispose();
        }
	}

}
