/*
 * Gathers a set of bundles and manages their usage as a unit. Lock calls Use on each bundle once,
 * and Unlock releases them and empties the set. Load brings unavailable bundles in asynchronously
 * and Read does it synchronously. Adding is refused while the set is locked.
 * BundleCollectionLoader starts every unavailable bundle, listens for each one to finish, and
 * reports progress as the completed fraction, ending at the first error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using pure.net.http;
using UnityEngine;
using Object = UnityEngine.Object;

namespace pure.assetdb
{
    public class BundleCollection:ICollection<Asset_Bundle>
    {
        private readonly HashSet<Asset_Bundle> _bundles = new HashSet<Asset_Bundle>();

        /// <summary>
        /// True between Lock and Unlock; it keeps Use and Release from being applied twice to the
        /// same set.
        /// </summary>
        private bool _used;
        public int Count { get { return _bundles.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Lock()
        {
            if (_used)
                return;
            _used = true;
            foreach (var ab in _bundles)
            {
                ab.Use();
            }
        }

        /// <summary>
        /// Releases only when locked but always clears, so it also resets a collection that was
        /// never locked.
        /// </summary>
        public void Unlock()
        {
            if (_used)
            {
                _used = false;
                foreach (var ab in _bundles)
                {
                    ab.Release();
                }
            }
            _bundles.Clear();
        }

        public IAsyncLoader Load()
        {
            return new BundleCollectionLoader(this).Start();
        }

        #region Implementation of IEnumerable
        public IEnumerator<Asset_Bundle> GetEnumerator()
        {
            return _bundles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Implementation of ICollection<Asset_Bundle>

        void ICollection<Asset_Bundle>.Add(Asset_Bundle item)
        {
            if (_used)
                throw new Exception("Collection used");
            _bundles.Add(item);
        }

        bool ICollection<Asset_Bundle>.Remove(Asset_Bundle item)
        {
            return _bundles.Remove(item);
        }

        /// <summary>
        /// Clear goes through Unlock, so it also releases the bundles of a locked collection.
        /// </summary>
        void ICollection<Asset_Bundle>.Clear()
        {
            Unlock();
        }

        bool ICollection<Asset_Bundle>.Contains(Asset_Bundle item)
        {
            return _bundles.Contains(item);
        }

        void ICollection<Asset_Bundle>.CopyTo(Asset_Bundle[] array, int arrayIndex)
        {
            _bundles.CopyTo(array, arrayIndex);
        }

        #endregion
        
        /// <summary>
        /// Synchronous counterpart of Load: reads each bundle that is not yet available, in set
        /// order.
        /// </summary>
        public void Read()
        {
            foreach (var bundle in _bundles)
            {
                if(!bundle.available)
                    bundle.Read();
            }
        }
    }

    public class BundleCollectionLoader:IAsyncLoader
    {
        private readonly ICollection<Asset_Bundle> _bundles;
        public bool isDone { get; private set; }
        public bool error { get; private set; }
        public float progress { get; private set; }
        public int total { get; private set; }
        public int loaded { get; private set; }

        private StringBuilder _errs = new StringBuilder();
        public string errmsg
        {
            get
            {
                if (_errs.Length <= 0) return string.Empty;
                return _errs.ToString();
            }
        }

        public BundleCollectionLoader(ICollection<Asset_Bundle> c)
        {
            _bundles = c;
        }

        /// <summary>
        /// total counts only the bundles unavailable at start. If there are none, the loader is
        /// done at once with progress 1; otherwise the shared AssetDB loader is started to process
        /// the queued loads.
        /// </summary>
        public BundleCollectionLoader Start()
        {
            foreach (var bundle in _bundles)
            {
                if (!bundle.available)
                {
                    bundle.AddListener(on_loaded);
                    bundle.Load();
                    total++;
                }
            }
            if (total > 0)
            {
                AssetDB.loader.Start();
            }
            else
            {
                isDone = true;
                progress = 1;
            }
            return this;
        }

        /// <summary>
        /// Each callback detaches itself, so each bundle reports once. Example: with total 4, the
        /// third Complete sets progress to 0.75 and the fourth sets isDone and progress 1. An Error
        /// ends the loader at once and appends the failing path.
        /// </summary>
        private void on_loaded(Asset_Bundle ab, LoadStatus status)
        {
            ab.RemoveListener(on_loaded);
            switch (status)
            {
                case LoadStatus.Complete:
                    loaded++;
                    progress = loaded / (float) total;
                    if (loaded >= total)
                    {
                        isDone = true;
                        progress = 1;
                    }
                    break;
                case LoadStatus.Error:
                    isDone = true;
                    error = true;
                    _errs.AppendFormat("{0} load fail\r\n", ab.filePath);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }
    }
}
