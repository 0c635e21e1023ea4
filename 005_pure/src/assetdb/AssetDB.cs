/*
 * Holds one AssetSheet per AssetType and fills them by decoding a byte blob through AssetDecoder.
 * One static current instance is swapped in with SetInstance or MakeCurrent. On each swap, bundles
 * in the old instance are copied onto bundles with the same id in the new one, Asset.ClearLoading
 * runs, and onAssetManagerUpdate fires. The two shared static LoadQueues and FreeMemory work on
 * whichever instance is current.
 */
using System.Collections;
using System.Collections.Generic;
using pure.net.http;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.events.simple;
using pure.utils.fileTools;

namespace pure.assetdb
{
    public class AssetDB : IByteReadable, IEnumerable<AssetSheet>
    {
        /// <summary>
        /// Passed to the shared loader queue's constructor; the background queue gets 1 instead.
        /// </summary>
        public const int LOAD_QUAUD_COUNT = 20;


        public const string BIN_FILE = "bundle.ver";
        public const string JSON_FILE = "bundlejo.json";
        public const string ENCODE_VER_HEAD = "ver";
        public const int ENCODE_VERSION = 2;
        /// <summary>
        /// Built by plain string concatenation, so persistentCachePath must already end with a path
        /// separator.
        /// </summary>
        public static string cacheFile => FileTools.persistentCachePath + BIN_FILE;
      
        public static string cacheVersionFile => FileTools.persistentCachePath + "version.ver";

        public static AssetReadMode readMode = AssetReadMode.AssetDataBase;
        /// <summary>
        /// The constructor adds one sheet for each type from AssetFactory.GetTypes, so Sheet
        /// returns null only for a type not listed there.
        /// </summary>
        readonly Dictionary<AssetType, AssetSheet> _sheets = new Dictionary<AssetType, AssetSheet>(new AssetTypeComparer());

        public StoragePath storage { get; private set; }
        public VersionData version { get; private set; }
        public int streamLoaded;
        public long versionCode;
        public AssetDB SetVersion(VersionData value)
        {
            version = value;
            return this;
        }
        public AssetDB SetStorage(StoragePath value)
        {
            storage = value;
            return this;
        }
        public AssetDB MakeCurrent()
        {
            SetInstance(this);
            return this;
        }
        public static SimpleEvent onAssetManagerUpdate { get; } = new SimpleEvent();
        public static AssetDB instance { get; private set; }

        public static readonly LoadQueue loader = new LoadQueue(LOAD_QUAUD_COUNT);
        public static readonly LoadQueue background = new LoadQueue(1);

        /// <summary>
        /// Carries bundle state into the new database: for each bundle in lhs, the bundle with the
        /// same id in rhs copies from it. Ids missing from rhs are skipped, and loading state on
        /// Asset is cleared afterwards.
        /// </summary>
        private static void copy_to(AssetDB lhs, AssetDB rhs)
        {
            AssetSheet lBundle = lhs.Sheet(AssetType.Bundle);
            AssetSheet rBundle = rhs.Sheet(AssetType.Bundle);
            foreach (Asset bnd in lBundle)
            {
                Asset_Bundle exits = rBundle.SelectOne<Asset_Bundle>(bnd.id);
                exits?.CopyFrom(bnd as Asset_Bundle);
            }

            Asset.ClearLoading();
        }

        /// <summary>
        /// Assigning the current instance again returns early without firing the event. The event
        /// fires after instance is updated, so handlers read the new database.
        /// </summary>
        public static void SetInstance(AssetDB value)
        {
            if (instance == value)
            {
                return;
            }
            if (instance != null)
            {
                copy_to(instance, value);
            }
            instance = value;
            onAssetManagerUpdate.Invoke();
        }

        /// <summary>
        /// Does nothing when no instance is current; otherwise it asks the sheet of each releasable
        /// type to release assets against bottomline.
        /// </summary>
        public static void FreeMemory(AssetLife bottomline)
        {
            if (instance == null)
            {
                return;
            }
            foreach (AssetType type in AssetFactory.releasable_types)
            {
                instance.Sheet(type).ReleaseAsset(bottomline);
            }
        }
        public AssetDB()
        {
            foreach (AssetType type in AssetFactory.GetTypes())
            {
                _sheets.Add(type, new AssetSheet(type, this));
            }
        }


        public AssetSheet Sheet(AssetType type)
        {
            return _sheets.TryGetValue(type, out var sheet) ? sheet : null;
        }

        public void Add(AssetType type, Asset asset)
        {
            // Sheet gives null for a type without a sheet, so this call and both SelectOne
            // overloads then throw NullReferenceException.
            var sheet = Sheet(type);
            sheet.Add(asset);
        }

        public Asset SelectOne(AssetType type, string id)
        {
            var sheet = Sheet(type);
            return sheet.SelectOne(id);
        }

        public T SelectOne<T>(AssetType type, string id) where T : class
        {
            var sheet = Sheet(type);
            return sheet.SelectOne<T>(id);
        }


        public IEnumerator<AssetSheet> GetEnumerator()
        {
            return _sheets.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public  void Read(byte[] bytes)
        {
            // FileNameToPath is cleared before the decoder fills this database from the bytes.
            FileNameToPath.Clear();
            AssetDecoder decode = new AssetDecoder(this);
            decode.Decode(bytes);
        }
    }
}
