/*
 * Unity asset entry for shaders, loaded as Shader through the generic UnityAsset base and reported
 * as available at all times.
 */
using pure.utils.debug;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Shader : UnityAsset<Shader>
    {
        public override AssetType type { get { return AssetType.Shader; } }

        public override bool available
        {
            get { return true; }
        }
    }
}
