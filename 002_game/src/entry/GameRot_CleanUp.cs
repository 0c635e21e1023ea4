/*
 * Frees what the running game holds before the new database takes over. It waits for pending asset
 * loads, clears path lookups, object pools, panels and the preload, and lets Unity unload unused
 * assets. Finally it releases every bundle listed in the current AssetDB.
 */
using System.Collections;
using pure.assetdb;
using pure.utils.fileTools;
using pure.utils.memory;
using UnityEngine;

namespace game.entry
{
    class GameRot_CleanUp:GameTask
    {
        internal override IEnumerator Start()
        {
            while (Asset.loadingCount > 0)
            {
                yield return null;
            }
            FileNameToPath.Clear();
            clear_object_pool();
            mediator.PanelManager.Clear();
            entity.DestoryPreload();
            // Steps the nested enumerator by hand, one frame per step, so this coroutine ends only
            // after the unload does.
            var e = unload();
            while (e.MoveNext()) yield return null;
            
            var list = AssetDB.instance.Sheet(AssetType.Bundle).ToArray<Asset_Bundle>();
            for (var i = 0; i < list.Length; i++)
            {
                kill_bundle(list[i]);
            }

            isDone = true;
        }

        static void clear_object_pool()
        {
            GameObjectPool.ClearPool(LifeMode.SceneLife);
            GameObjectPool.ClearPool(LifeMode.LongLife);
        }



        /// <summary>
        /// keepForever is cleared first, then Release repeats until nativeBundle tests false, so
        /// every reference the bundle holds is dropped.
        /// </summary>
        static void kill_bundle(Asset_Bundle ab)
        {
            ab.keepForever = false;
            while (ab.nativeBundle)
            {
                ab.Release();
            }
        }

        static IEnumerator unload()
        {
            // The flag is true for the whole UnloadUnusedAssets operation, which is polled once
            // per frame.
            MemoryResourcePrint.unloading = true;
            var opt = Resources.UnloadUnusedAssets();
            while (!opt.isDone)
            {
                yield return null;
            }
            MemoryResourcePrint.unloading = false;
            RuntimeObject.Destory();
        }
    }
}
