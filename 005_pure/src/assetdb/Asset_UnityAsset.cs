using pure.utils.debug;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    /// <summary>
    /// Catalogue entry for a ScriptableObject.
    /// </summary>
    public sealed class Asset_UnityAsset : UnityAsset<ScriptableObject>
    {
        public override AssetType type { get { return AssetType.UnityAsset; } }
    }
}
