/*
 * Base type of every database entry. It holds the owning database, a file path and a name derived
 * from that path, and subclasses supply the type tag, availability and byte serialization. A
 * static set tracks the assets being loaded. Loaders join it through loading_lock or the protected
 * helpers, and its count and a text dump support diagnostics. Storage kinds map to the root
 * directories used for physical reads.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using pure.utils.fileTools;
using pure.utils.mathTools;
using pure.refactor.serialize;
using pure.database.structure;

namespace pure.assetdb
{
    [System.Serializable]
    public abstract class Asset 
    {
        #region infomation
        public abstract AssetType type        { get; }
        public abstract bool available { get; }
        #endregion

        public AssetDB  db;
        public string   file;

        /// <summary>
        /// Adds the asset to the loading set when constructed and removes it on the first Dispose,
        /// so a using block keeps it listed for exactly that block; later Dispose calls do nothing.
        /// </summary>
        protected  struct loading_lock:System.IDisposable
        {
            private Asset _asset;

            internal loading_lock(Asset asset)
            {
                _asset = asset;
                loadings.Add(_asset);
            }
            public void Dispose()
            {
                if (_asset != null)
                {
                    loadings.Remove(_asset);
                    _asset = null;
                }
            }
        }
        public abstract void ReadBytes(AssetReadContext ctx);
        public abstract void WriteBytes(AssetWriteContext ctx);

        /// <summary>
        /// One set shared by every Asset, so adding an asset that is already listed leaves
        /// loadingCount unchanged.
        /// </summary>
        static readonly HashSet<Asset> loadings = new HashSet<Asset>(); 
        protected static void   AddLoading(Asset asset) { loadings.Add(asset); }
        protected static void   RemoveLoading(Asset asset) { loadings.Remove(asset); }
        internal static  void   ClearLoading() { loadings.Clear(); }
        public static int   loadingCount => loadings.Count;
        public static string    GetLoadingObject()
        {
            StringBuilder   sb = new StringBuilder();
            foreach (var asset in loadings)
            {
                sb.AppendFormat("loading: {0}\r\n",asset);
            }
            return sb.ToString();
        }
        public virtual string id => file;
        // 物理资源读取路径
        protected    string  GetRootDirectory(AssetStorge storage)
        {
            // Asset storage reads from the streaming-assets path, persistent data and memory share
            // the persistent cache path, and any other value falls through to the throw.
            switch (storage)
            {
                case AssetStorge.Asset:
                    return FileTools.streamAssetAssetsPath;
                case AssetStorge.Persistentdata:
                case AssetStorge.Memory:
                    return FileTools.persistentCachePath;
                default:
                    break;
            }
            throw new System.ArgumentOutOfRangeException(nameof(storage), storage, null);
        }

        private string _name;
        public string name
        {
            get
            {
                // Computed from file on first access and then cached; an empty result is
                // recomputed on every call.
                if(string.IsNullOrEmpty(_name))
                    _name = FileTools.GetFileName(file);
                return _name;
            }
        }

        /// <summary>
        /// Assets without a guid report false with an empty hash; AddressAsset overrides this to
        /// always report its guid.
        /// </summary>
        internal virtual bool    GetGuid(out HashCode c)
        {
            c = new HashCode();
            return false;
        }
    }
}
