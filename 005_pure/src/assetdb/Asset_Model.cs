/*
 * Unity asset entry for models, loaded as Mesh through the generic UnityAsset base.
 */
using pure.utils.debug;
using pure.utils.fileTools;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Model : UnityAsset<Mesh>
    {
        public override AssetType type { get { return AssetType.Model; } }
    }
}
