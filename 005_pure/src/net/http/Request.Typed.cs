/*
 * Typed request layer: Request<T> stores the result and notifies listeners with both status and
 * value, RequestHttp picks an in-memory loader, and RequestWWW always uses WWWLoader.
 */
namespace pure.net.http
{
    using utils.debug;
    using System;
    using UnityEngine;
    using pure.assetdb;
    using lua;

    public abstract class Request<T> : Request where T : class
    {
        event Action<LoadStatus, T> _events;

        public T asset { get; protected set; }

        /// <summary>
        /// Unlike Req_File and Req_AssetFile, this does not remove the delegate first, so adding it
        /// twice calls it twice.
        /// </summary>
        public void AddListener(Action<LoadStatus, T> action)
        {
            _events += action;
        }

        public override void HandleError()
        {
            error = true;
            isDone = true;
            // Listeners get whatever asset holds at that moment, which may still be null.
            if (_events != null) _events(LoadStatus.Error, asset);
        }

        protected void OnComplete()
        {
            isDone = true;
            if (_events != null) _events(LoadStatus.Complete, asset);
        }

        public override void Dispose()
        {
            _events = null;
            base.Dispose();
        }
    }

    public abstract class RequestHttp<T> : Request<T> , IRemoteRequest where T : class
    {
        /// <summary>
        /// Without a storage service a MemoryLoader_Http is used; subclasses finish through
        /// Complete once the data arrives.
        /// </summary>
        public override ILoadRunner CreateRunner()
        {
            if(storage == null)
            {
                return new MemoryLoader_Http(this);
            }
            return storage.GetLoader(this);
        }

        public abstract void Complete(IRemoteMemoryLoader loader);
    }

    public abstract class RequestWWW<T> : Request<T> where T : class
    {
        public override ILoadRunner CreateRunner()
        {
            return new WWWLoader<T>(this);
        }
        public abstract void Complete(UnityEngine.Networking.UnityWebRequest www);
    }

}
