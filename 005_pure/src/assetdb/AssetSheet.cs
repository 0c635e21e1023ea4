/*
 * Holds all assets of one type, indexed by string id and, when the asset has a non-empty guid,
 * also by guid. Add attaches the asset to the owning database. On a conflict in either index it
 * logs an error and keeps the earlier entry. Lookups come in untyped and typed forms, and the
 * typed ones return null on a class mismatch. Helpers filter or visit members by class, and
 * ReleaseAsset passes a life threshold to every releasable member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pure.utils.memory;
using pure.utils.mathTools;

namespace pure.assetdb
{
    using System.Collections;
    using Object = UnityEngine.Object;
    public  class AssetSheet :IEnumerable<Asset>
    {
        public AssetType   type { get; }

        internal AssetDB   db { get; }
        internal AssetSheet(AssetType t, AssetDB mgt)
        {
            type = t;
            db = mgt;
        }

        private readonly Dictionary<string, Asset>     _map   = new Dictionary<string, Asset> ();
        private readonly Dictionary<HashCode, Asset>   _guids = new Dictionary<HashCode, Asset>();

        public int size { get { return _map.Count; } }

        /// <summary>
        /// On an id collision the new asset is neither stored nor given db. The guid step below
        /// still runs, so the asset can still enter the guid index if its guid is new.
        /// </summary>
        public void Add(Asset asset)
        {
            if (!_map.ContainsKey(asset.id))
            {
                asset.db = db;
                _map.Add(asset.id, asset);
            }
            else
            {
                Debug.LogError(string.Format("Table {0} Error : Asset.id[{1}] conflict\r\n{2}\r\n{3}", 
                    type, asset.id, asset, _map[asset.id]));
            }

            HashCode guid;
            // Only assets that report a guid and whose guid is non-empty are indexed by guid.
            if (asset.GetGuid(out guid)&&!guid.Empty())
            {
                if (!_guids.ContainsKey(guid))
                {
                    _guids.Add(guid,asset);
                }
                else
                {
                    Debug.LogError(string.Format("Table {0} Error : Asset.guid[{1}] conflict\r\n{2}\r\n{3}",
                        type, guid, asset, _guids[guid]));
                }
            }
        }

        public Asset SelectOne(string assetId)
        {
            Asset asset;
            _map.TryGetValue(assetId,out asset);
            return asset;
        }

        /// <summary>
        /// An entry of another class gives null, the same as a missing id.
        /// </summary>
        public T SelectOne<T>(string assetId) where T:class
        {
            Asset asset;
            if(_map.TryGetValue(assetId,out asset) && asset is T)
                return asset as T;
            return null;
        }

        public Asset SelectOne(HashCode guid)
        {
            Asset asset;
            _guids.TryGetValue(guid, out asset);
            return asset;
        }

        public T SelectOne<T>(HashCode guid) where T : class
        {
            Asset asset;
            if (_guids.TryGetValue(guid, out asset) && asset is T)
                return asset as T;
            return null;
        }

        /// <summary>
        /// Each IReleasableAsset compares the given life level with its own; other assets are
        /// skipped.
        /// </summary>
        internal void ReleaseAsset( AssetLife bottomline)
        {
            foreach (var asset in _map.Values)
            {
                var releasable = asset as IReleasableAsset;
                if(releasable!=null)
                    releasable.ReleaseAsset(bottomline);
            }
        }

        public Asset[]   ToArray()
        {
            return _map.Values.ToArray();
        }

        /// <summary>
        /// Collects matches in a list borrowed from RecycleListVO for the using block, then copies
        /// them into a new array so the result does not share that list.
        /// </summary>
        public T[] ToArray<T>() where T : class
        {
            using (var x = new RecycleListVO<T>())
            {
                var list = x.list;
                foreach (var asset in _map.Values)
                {
                    var t = asset as T;
                    if (t != null)
                        list.Add(t);
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// Appends to the caller's list without clearing it first.
        /// </summary>
        public void ToList<T>(List<T> list)where T:class
        {
            foreach (var asset in _map.Values)
            {
                var t = asset as T;
                if (t != null)
                    list.Add(t);
            }
        }

        public void ToArray<T>(ICollection<T> to) where T : class
        {
            foreach (var asset in _map.Values)
            {
                if (asset is T)
                {
                    to.Add(asset as T);
                }
            }
        }

        public void ForEach<T>(Action<T> act) where T : class
        {
            foreach (var asset in _map.Values)
            {
                if (asset is T)
                {
                    act(asset as T);
                }
            }
        }

        public bool Contains(string id)
        {
            return _map.ContainsKey(id);
        }

        /// <summary>
        /// A missing id is ignored. Otherwise the id entry is removed, and the guid entry as well
        /// when the asset reports a non-empty guid. The guid entry is removed by key alone.
        /// </summary>
        public void Remove(string id)
        {
            Asset asset;
            if(!_map.TryGetValue(id, out asset))
                return;
            _map.Remove(id);

            HashCode guid;
            if(!asset.GetGuid(out guid))
                return;
            if (!guid.Empty())
                _guids.Remove(guid);
        }

        #region Implementation of IEnumerable

        /// <summary>
        /// Enumerates the id index, so adding or removing assets mid-enumeration invalidates the
        /// enumerator.
        /// </summary>
        public IEnumerator<Asset> GetEnumerator()
        {
            return _map.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
