/*
 * Unity asset entry for raw video clips, loaded as VideoClip; icons of Movie type point at these.
 */
using UnityEngine.Video;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_RawVideo : UnityAsset<VideoClip>
    {
        public override AssetType type { get { return AssetType.RawVideo; } }
    }
}
