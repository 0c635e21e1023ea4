/*
 * Unity asset entry for sprites, loaded as Sprite through the generic UnityAsset base.
 */
using pure.utils.debug;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Sprite : UnityAsset<Sprite>
    {
        public override AssetType type { get { return AssetType.Sprite; } }
    }
}
