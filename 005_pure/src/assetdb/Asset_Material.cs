/*
 * Unity asset entry for materials, loaded as Material through the generic UnityAsset base.
 */
using pure.utils.debug;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Material : UnityAsset<Material>
    {
        public override AssetType type { get { return AssetType.Material; } }
    }
}
