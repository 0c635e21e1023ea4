/*
 * Unity asset entry for prefab GameObjects. Before each release, a loaded prefab that the
 * long-life GameObject pool holds is promoted to keep-forever life, so the base release sees that
 * life mode.
 */
using System.Collections.Generic;
using pure.utils.memory;
using pure.utils.mathTools;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Prefab : UnityAsset<GameObject>
    {
        public static Dictionary<HashCode, string> Guids = new Dictionary<HashCode, string>();
        public override AssetType type { get { return AssetType.Prefab; } }

        private void check_status()
        {
            if (!nativeAsset)
            {
                return;
            }
            // Life modes at or beyond KeepForever are left as they are, which relies on the enum's
            // order.
            if (lifeMode >= AssetLife.KeepForever)
            {
                return;
            }
            if (GameObjectPool.Contains(LifeMode.LongLife, nativeAsset))
            {
                SetLifeMode(AssetLife.KeepForever);
            }
        }

        public override void ReleaseAsset(AssetLife life)
        {
            check_status();
            base.ReleaseAsset(life);
        }
    }
}
