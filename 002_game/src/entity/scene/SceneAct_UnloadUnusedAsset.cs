/*
 * Calls Resources.UnloadUnusedAssets at most once per unloadUnsedAssetsInterval minutes, shared by
 * all nodes. It first waits for pending asset loads to finish, then for the unload operation
 * itself. The node's RpxProgress context runs the coroutine and OnUpdate advances it.
 */
using System.Collections;
using game.mono.manager;
using pure.assetdb;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;

namespace game.entity.scene
{
    public class SceneAct_UnloadUnusedAsset : CpxAction
    {
        /// <summary>
        /// The field is static, so every instance of this action shares one throttle.
        /// </summary>
        private static float unload_time;
        /// <summary>
        /// Measured in minutes: a value of 5 becomes 300 seconds when compared with unscaledTime.
        /// </summary>
        public float unloadUnsedAssetsInterval;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_UnloadUnusedAsset OnStart");
            
            GetContext<RpxProgress>(input).Start(process());
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return GetContext<RpxProgress>(input).MoveNext();
        }

        private IEnumerator process()
        {
            var now = Time.unscaledTime;
            // When skipped, the coroutine ends at once and the node finishes without unloading. A
            // value of 0 never skips.
            if (now - unload_time < unloadUnsedAssetsInterval*60f)
            {
                yield break;
            }
            // The time is recorded before waiting for loads, so any time spent waiting counts
            // toward the next interval.
            unload_time = now;
            while (true)
            {
                if (Asset.loadingCount == 0)
                {
                    // The flag stays set for as long as the unload operation runs, and is cleared
                    // once it reports done.
                    MemoryResourcePrint.unloading = true;
                    var opt = Resources.UnloadUnusedAssets();
                    while (!opt.isDone)
                    {
                        yield return null;
                    }

                    MemoryResourcePrint.unloading = false;
                    break;
                }
                
                // An error is logged on every frame spent waiting for loads to drain.
                GlobalLogger.Error($"unload assets: asset = {Asset.loadingCount.ToString()}");
                yield return null;
            }
        }
    }
}
