/*
 * Unity asset entry for fonts, loaded as Font through the generic UnityAsset base.
 */
using pure.utils.debug;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Font : UnityAsset<Font>
    {
        public override AssetType type { get { return AssetType.Font; } }
    }
}
