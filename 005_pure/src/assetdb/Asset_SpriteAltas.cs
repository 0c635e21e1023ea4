/*
 * Unity asset entry for sprite atlases, loaded as SpriteAtlas through the UnityAsset base.
 */
using UnityEngine.U2D;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_SpriteAltas : UnityAsset<SpriteAtlas>
    {
        public override AssetType type { get { return AssetType.SpriteAtlas; } }
    }
}
