/*
 * Loads a prefab GameObject by resource key or by GUID hash code, either as a coroutine or
 * synchronously, and exposes the outcome through prefab, isDone and error. Keys go through
 * ParseFile, which resolves them with FileNameToPath and checks them with AssetUtils. Hash codes
 * are resolved through the prefab sheet of the asset database. The static helpers convert between
 * keys, file paths and GUIDs.
 */
using pure.utils.fileTools;
using pure.utils.debug;
using UnityEngine;
using System.Collections;
using pure.utils.mathTools;
using pure.refactor.serialize;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public class PrefabLoader
    {
        public GameObject prefab { get; private set; }

        /// <summary>
        /// True whenever no prefab is held, including before a load has finished.
        /// </summary>
        public bool error
        {
            get { return !prefab; }
        }

        /// <summary>
        /// Stays false when the key or hash does not resolve, because those paths return before
        /// setting it; a caller polling isDone should also watch the coroutine end or check error.
        /// </summary>
        public bool isDone { get; private set; }

        /// <summary>
        /// Controls logging of failed lookups and loads. ParseFile's missing-key error is logged
        /// whatever this is set to.
        /// </summary>
        readonly bool _warn = false;
        public PrefabLoader(bool warn)
        {
            _warn = warn;
            isDone = false;
            prefab = null;
        }
        public PrefabLoader()
        {
            isDone = false;
            prefab = null;
        }

        /// <summary>
        /// Yields once per frame until the loader reports done. isDone is then set even if no
        /// prefab came back.
        /// </summary>
        public IEnumerator Load(string def, AssetLife lifeMode = AssetLife.SceneLife)
        {
            string fileNameToPath;
            if (!ParseFile(def, out fileNameToPath, _warn))
            {
                yield break;
            }
            var asyncAssetLoader = AssetUtils.Load<GameObject>(fileNameToPath, lifeMode);
            while (!asyncAssetLoader.isDone)
            {
                yield return null;
            }
            prefab = asyncAssetLoader.asset;
            if (!prefab)
            {
                if (_warn)
                {
                    GlobalLogger.Error(string.Format("prefab load error at {0}", fileNameToPath));
                }
            }
            isDone = true;

        }

        /// <summary>
        /// Sets isDone before checking the result, so a failed read finishes as done with error
        /// true.
        /// </summary>
        public void Read(string def, AssetLife life = AssetLife.SceneLife)
        {
            string fileNameToPath;
            if (!ParseFile(def, out fileNameToPath, _warn))
            {
                return;
            }


            var asset = AssetUtils.Read<GameObject>(fileNameToPath, life);
            isDone = true;
            if (!asset)
            {
                if (_warn)
                {
                    GlobalLogger.Error(string.Format("prefab read error at {0}", fileNameToPath));
                }
                return;
            }
            prefab = asset;
        }
        public IEnumerator Load(HashCode def, AssetLife lifeMode = AssetLife.SceneLife)
        {
            // An empty hash, or one missing from the prefab sheet, yields an empty path and ends
            // the load early.
            var filename = GuidToPath(def);
            if (string.IsNullOrEmpty(filename))
            {

                if (_warn)
                {
                    GlobalLogger.Error(string.Format("prefab read error at {0}", def));
                }
                yield break;
            }

            var asyncAssetLoader = AssetUtils.Load<GameObject>(filename, lifeMode);
            while (!asyncAssetLoader.isDone)
            {
                yield return null;
            }
            prefab = asyncAssetLoader.asset;
            if (!prefab)
            {
                if (_warn)
                {
                    GlobalLogger.Error(string.Format("prefab load error at {0}", filename));
                }
            }
            isDone = true;

        }

        public void Read(HashCode def, AssetLife life = AssetLife.SceneLife)
        {
            var filename = GuidToPath(def);
            if (string.IsNullOrEmpty(filename))
            {

                if (_warn)
                {
                    GlobalLogger.Error(string.Format("prefab read error at {0}", def));
                }
                return;
            }


            // Same order as the key-based Read: isDone is set first, and prefab is assigned only
            // on success.
            var asset = AssetUtils.Read<GameObject>(filename, life);
            isDone = true;
            if (!asset)
            {
                if (_warn)
                {
                    GlobalLogger.Error(string.Format("prefab read error at {0}", filename));
                }
                return;
            }
            prefab = asset;
        }

        public static bool ParseFile(string prefab, out string filename)
        {

            // The two-argument form always logs a key that resolves to a path missing from
            // AssetUtils.
            return ParseFile(prefab, out filename, true);
        }
        public static bool ParseFile(string prefab, out string filename, bool warn)
        {
            filename = string.Empty;
            if (string.IsNullOrEmpty(prefab))
            {
                return false;
            }

            // A key that FileNameToPath cannot resolve is logged regardless of the warn flag.
            if (!FileNameToPath.Find<Asset_Prefab>(prefab, out filename))
            {
                GlobalLogger.Error(string.Format("no prefab file found by key {0}", prefab));
                return false;
            }

            // The path resolved, but no GameObject asset is registered there, so loading is
            // refused.
            if (!AssetUtils.Contains<GameObject>(filename))
            {
                if (warn)
                {
                    GlobalLogger.Error(string.Format("no prefab found at {0}", filename));
                }
                return false;

            }
            return true;
        }
        public static string GuidToPath(HashCode code)
        {
            // An empty hash returns an empty path without querying the database.
            if (code.Empty())
            {
                return string.Empty;
            }
            var asset = AssetDB.instance.Sheet(AssetType.Prefab).SelectOne<Asset_Prefab>(code);
            return asset != null ? asset.file : string.Empty;
        }

        /// <summary>
        /// Resolves key to file to prefab entry to guid, returning HashCode.Zero at any failure.
        /// ParseFile is called with warnings on, so failures are logged.
        /// </summary>
        public static HashCode PathToGuid(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return HashCode.Zero;
            }
            string file;
            if (ParseFile(filename, out file))
            {
                var asset = AssetDB.instance.Sheet(AssetType.Prefab).SelectOne<Asset_Prefab>(file);
                return asset != null ? asset.guid : HashCode.Zero;
            }
            return HashCode.Zero;
        }

    }
}
