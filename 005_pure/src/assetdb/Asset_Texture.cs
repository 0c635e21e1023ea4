/*
 * Unity asset entry for textures, loaded as Texture through the generic UnityAsset base.
 */
using pure.utils.debug;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Texture : UnityAsset<Texture>
    {
        public override AssetType type { get { return AssetType.Texture; } }
    }
}
