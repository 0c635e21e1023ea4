/*
 * Maps each asset type tag to a constructor for its concrete class, so callers can create an empty
 * Asset from a tag alone. The table is filled once in the static constructor and is only read
 * after that. Two public arrays list groups of tags under their file-asset and releasable names.
 */
namespace pure.assetdb
{
    using System;
    using System.Collections.Generic;
    using pure.utils.debug;
    public static class AssetFactory
    {

        /// <summary>
        /// Video is in both this list and releasable_types, so one tag can belong to both groups.
        /// </summary>
        public static readonly AssetType[] fileAssetTables = new[]
        {
            AssetType.Bundle,
            AssetType.Video,
            AssetType.Lang,
            AssetType.Lua,
            AssetType.Tree,
            AssetType.Machine,
            AssetType.Buffer,
            AssetType.Hotfix,
        };
        public static readonly AssetType[] releasable_types = new[]
        {
            AssetType.Prefab,
            AssetType.Material,
            AssetType.Texture,
            AssetType.Model,
            AssetType.Sprite,
            AssetType.Audio,
            AssetType.Animation,
            AssetType.UnityAsset,
            AssetType.Video,
        };
        private delegate Asset CreateCallback();
        
        /// <summary>
        /// Keyed through AssetTypeComparer, which hashes each enum value by its integer value.
        /// </summary>
        private static   Dictionary<AssetType, CreateCallback> s_create = new Dictionary<AssetType, CreateCallback>(new AssetTypeComparer());

        static AssetFactory()
        {
            register<Asset_Audio>(AssetType.Audio);
            register<Asset_Model>(AssetType.Model);
            register<Asset_Texture>(AssetType.Texture);
            register<Asset_Sprite>(AssetType.Sprite);
            register<Asset_Material>(AssetType.Material);
            register<Asset_Animator>(AssetType.Animator);

            register<Asset_Animation>(AssetType.Animation);
            register<Asset_Prefab>(AssetType.Prefab);
            register<Asset_Shader>(AssetType.Shader);
            register<Asset_Bundle>(AssetType.Bundle);

            register<Asset_Scene>(AssetType.Scene);
            register<Asset_UnityAsset>(AssetType.UnityAsset);

            register<Asset_Machine>(AssetType.Machine);
            register<Asset_Tree>(AssetType.Tree);
            register<Asset_Diagram>(AssetType.Diagram);
            register<Asset_Lang>(AssetType.Lang);
            register<Asset_Icon>(AssetType.Icon);
            register<Asset_Font>(AssetType.Font);
            register<Asset_Video>(AssetType.Video);
            register<Asset_Lua>(AssetType.Lua);
            register<Asset_RawVideo>(AssetType.RawVideo);
            register<Asset_Buffer>(AssetType.Buffer);
            register<Asset_SpriteAltas>(AssetType.SpriteAtlas);
            register<Asset_Hotfix>(AssetType.Hotfix);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate tag, so registering a type twice makes the static
        /// constructor fail and leaves the whole factory unusable.
        /// </summary>
        private static void register<T>(AssetType type) where T : Asset,new()
        {
            s_create.Add(type,()=> new T());
        }

        /// <summary>
        /// An unregistered tag is logged and returns null instead of throwing, so callers must
        /// check the result; each registered tag gives a new instance on every call.
        /// </summary>
        public static Asset Create(AssetType type)
        {
            CreateCallback func;
            if (!s_create.TryGetValue(type, out func))
            {
                GlobalLogger.Error(string.Format("he given key [{0}] was not present in the dictionary!", type));
                return null;
            }
            return func();
        }

        #region extension
        /// <summary>
        /// Returns the registration table's live key collection, in dictionary order.
        /// </summary>
        public static IEnumerable<AssetType> GetTypes()
        {
            return s_create.Keys;
        }
        #endregion
    }
}
