/*
 * Wraps a Unity object stored in a bundle and caches it as the native asset once loaded. Loading
 * is either asynchronous through a coroutine or synchronous. Both paths gather the asset's related
 * bundles into a private collection, lock them and bring them in. Only then do they load the
 * object by file name from the asset's own native bundle. The loader is kept until release, when
 * disposing it unlocks those bundles. A life level that only rises decides which ReleaseAsset
 * calls take effect.
 */
using System;
using System.Collections;
using System.Text;
using pure.utils.debug;
using pure.utils.task;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

namespace pure.assetdb
{
    public  abstract class UnityAsset<T>:AddressAsset,IReleasableAsset 
        where T:Object 
    {

        /// <summary>
        /// Uses UnityEngine.Object's implicit bool conversion, so a destroyed object counts as
        /// unavailable.
        /// </summary>
        public override bool  available => nativeAsset;

        public AssetLife lifeMode { get; private set; }
        /// <summary>
        /// Keeps the highest level requested; asking for a lower level after a higher one leaves
        /// the higher level in place.
        /// </summary>
        protected void  SetLifeMode(AssetLife    value)
        {
            if(value>lifeMode)
                lifeMode = value;
        }

        protected T nativeAsset { get; private set; }

        private async_operation _opt;

        /// <summary>
        /// Repeated calls share one loader, so a call during or after loading returns the existing
        /// loader instead of starting another.
        /// </summary>
        public IAssetLoader<T>    Load(AssetLife life)
        {
            SetLifeMode(life);
            return _opt ?? (_opt = new async_operation(this).Load());
        }

        /// <summary>
        /// Returns the cached object if there is one. It throws if a loader already exists without
        /// a result, which includes an asynchronous load still running. A failed read returns null
        /// and keeps the loader.
        /// </summary>
        public T    Read(AssetLife life = AssetLife.SceneLife)
        {
            SetLifeMode(life);
            if (nativeAsset)
                return nativeAsset;

            if (_opt != null)
                throw new Exception(string.Format("{0}[{1}] is loading",this,file));

            _opt = new async_operation(this).Read();
            return nativeAsset;
        }

        private void release_opt( )
        {
            if (_opt != null)
            {
                _opt.Dispose();
                _opt = null;
            }
        }

        /// <summary>
        /// Releases only when the given level is at least the asset's life level.
        /// </summary>
        public virtual void ReleaseAsset(AssetLife life)
        {
            if (life < lifeMode)
                return;
            release_opt();
        }

        public void DestroyImmediate()
        {
            release_opt();
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", typeof (T).Name, file);
        }

        class async_operation:IAssetLoader<T>
        {
            private T _obj; 
            T IAssetLoader<T>.asset { get { return _obj; }}

            private UnityAsset<T>       _asset;
            private CoroutineTask       _coroutine;

            #region Implementation of IAsyncLoader

            public bool     isDone { get; private set; }
            public bool     error { get; private set; }
            public float    progress { get; private set; }
            public string   errmsg { get; private set; }

            #endregion

            private readonly BundleCollection  _bundles = new BundleCollection();

            internal async_operation(UnityAsset<T>  asset)
            {
                _asset = asset;
            }

            internal async_operation    Load()
            {
                CoroutineTask.StartCoroutine(load_process());
                return this;
            }

            /// <summary>
            /// The lock keeps the asset in the loading set until the coroutine ends or breaks.
            /// Unlock first empties any earlier contents, then the related bundles are collected
            /// and locked, so their usage is held for as long as this loader lives.
            /// </summary>
            private IEnumerator load_process()
            {
                using (new Asset.loading_lock(_asset))
                {
                    _bundles.Unlock();
                    _asset.FindRelativeBundleData(_bundles);
                    _bundles.Lock();
                    IAsyncLoader    loader = _bundles.Load();
                    while (!loader.isDone)
                    {
                        progress = loader.progress;
                        yield return null;
                    }

                    if (loader.error)
                    {
                        error = true;
                        isDone = true;
                        errmsg = loader.errmsg;
                        yield break;
                    }

                    // Reached only after every related bundle has loaded; isDone is set before the
                    // result is checked, so a null result ends with both isDone and error set.
                    var req = _asset.GetNativeBundle().LoadAssetAsync<T>(_asset.file);
                    while (!req.isDone)
                    {
                        yield return null;
                    }
                    isDone = true;
                    _coroutine = null;
                    _obj = (T)req.asset;

                    if (!_obj)
                    {
                        error = true;
                        yield break;
                    }
                    _asset.nativeAsset = _obj;
                }
            }



            /// <summary>
            /// The same steps done synchronously; any exception is logged with each gathered bundle
            /// and its native bundle, and sets error.
            /// </summary>
            internal async_operation Read()
            {
                using (new Asset.loading_lock(_asset))
                {
                    try
                    {
                        _bundles.Unlock();
                        _asset.FindRelativeBundleData(_bundles);
                        _bundles.Lock();
                        _bundles.Read();
                        isDone = true;
                        _obj = _asset.GetNativeBundle().LoadAsset<T>(_asset.file);

                        if (!_obj)
                        {
                            error = true;
                            return this;
                        }
                        _asset.nativeAsset = _obj;
                    }
                    catch (Exception err)
                    {
                        StringBuilder   sb = new StringBuilder();

                        sb.AppendFormat( "asset {0} read error: {1} \r\n", _asset.id, err );
                        foreach (var bundle in _bundles)
                        {
                            sb.AppendFormat( "{0} =>> {1} \r\n", bundle.id, bundle.nativeBundle );
                        }
                        Debug.LogError( sb.ToString() );

                        error = true;
                    }
                    return this;
                }
            }
            

            private void stop_coroutine()
            {
                if (_coroutine != null)
                {
                    _coroutine.Cancel();                    
                    _coroutine = null;
                    RemoveLoading(_asset);
                }
            }

            #region Implementation of IDisposable

            /// <summary>
            /// Unlocking releases the bundles this loader locked, so nothing loaded from them
            /// should be assumed to keep them alive afterwards.
            /// </summary>
            public void Dispose()
            {
                stop_coroutine();
                _bundles.Unlock();

            }

            #endregion
        }
    }

    public sealed class Asset_Animator : UnityAsset<Animator>
    {
        public override AssetType type { get { return AssetType.Animator; } }
    }

    public sealed class Asset_Animation : UnityAsset<AnimationClip>
    {
        public override AssetType type { get { return AssetType.Animation; } }
    }

    public sealed class Asset_Audio : UnityAsset<AudioClip>
    {
        public override AssetType type { get { return AssetType.Audio; } }
    }
}
