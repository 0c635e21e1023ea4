/*
 * Static entry points that read or load Unity objects from the shared AssetDB instance by file
 * name. Each call maps the requested type to an AssetType, selects one matching entry, and casts
 * it to the UnityAsset wrapper for that type. Read-style calls return null when nothing matches,
 * while Load-style calls throw. ScriptableObject lookups use the UnityAsset sheet whatever T is.
 */
using System;

using UnityEngine;

namespace pure.assetdb
{
    public static class AssetUtils
    {
        public static bool hotloadAsset = true;

        public static bool systemReady { get; set; }
        public static bool isPcDebuging { get; set; }
        public static bool isSceneDebuging { get; set; }
        /// <summary>
        /// Reports true no matter what the other flags hold.
        /// </summary>
        public static bool isGameMode
        {
            get
            {
                return true;
            }
        }

        public static bool Contains<T>(string file) where T : UnityEngine.Object
        {
            // Null or empty names return false without touching the database.
            if (string.IsNullOrEmpty(file))
            {
                return false;
            }
            AssetType type = AssetTypeUtils.GetType<T>();
            Asset obj = AssetDB.instance.SelectOne(type, file);
            return obj != null;
        }

        public static T Read<T>(string file, AssetLife life = AssetLife.SceneLife) where T : UnityEngine.Object
        {
            AssetType type = AssetTypeUtils.GetType<T>();
            // The as-cast yields null both when the file is absent and when the entry is stored
            // under another generic type, so either case returns null.
            UnityAsset<T> asset = AssetDB.instance.SelectOne(type, file) as UnityAsset<T>;
            if (asset == null)
            {
                return null;
            }
            return asset.Read(life);
        }

        public static T ReadAsset<T>(string file, AssetLife life = AssetLife.SceneLife) where T : ScriptableObject
        {
            UnityAsset<ScriptableObject> asset = AssetDB.instance.SelectOne(AssetType.UnityAsset, file) as UnityAsset<ScriptableObject>;
            if (asset == null)
            {
                return null;
            }
            // A direct cast, so an entry holding a different ScriptableObject type throws
            // InvalidCastException, while a null result passes through as null.
            return (T)asset.Read(life);
        }

        public static IAssetLoader<T> Load<T>(string file, AssetLife life = AssetLife.SceneLife) where T : UnityEngine.Object
        {
            AssetType type = AssetTypeUtils.GetType<T>();
            UnityAsset<T> asset = AssetDB.instance.SelectOne(type, file) as UnityAsset<T>;
            if (asset == null)
            {
                // The message names the file and the requested type, for example "ui/main
                // [UnityEngine.Sprite] lost".
                throw new Exception(string.Format("{0} [{1}] lost", file, typeof(T)));
            }
            return asset.Load(life);
        }

        /// <summary>
        /// Returns the untyped ScriptableObject loader; T only appears in the error message.
        /// </summary>
        public static IAssetLoader<ScriptableObject> LoadAsset<T>(string file, AssetLife life = AssetLife.SceneLife) where T : ScriptableObject
        {
            UnityAsset<ScriptableObject> asset = AssetDB.instance.SelectOne(AssetType.UnityAsset, file) as UnityAsset<ScriptableObject>;
            if (asset == null)
            {
                throw new Exception(string.Format("{0} [{1}] lost", file, typeof(T)));
            }
            return asset.Load(life);
        }
    }
}
