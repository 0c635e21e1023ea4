/*
 * Waits until no asset load is pending, then clears the scene's residual asset bundles and forces
 * a garbage collection. The coroutine runs in the node's RpxProgress context, which OnUpdate
 * advances every tick.
 */
using System;
using System.Collections;
using game.mono.manager;
using pure.assetdb;
using pure.behavior;
using pure.stateMachine.machine;

namespace game.entity.scene
{
    public class SceneAct_PurgeAssetBundle : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_PurgeAssetBundle OnStart");
            
            GetContext<RpxProgress>(input).Start(process());
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return GetContext<RpxProgress>(input).MoveNext();
        }
        
        private static IEnumerator process()
        {
            while (true)
            {
                // The check runs once per frame, and the node stays running until the load count
                // reaches zero.
                if (Asset.loadingCount == 0)
                {
                    SceneResidualBundles.Clear();
                    GC.Collect();
                    break;
                }

                yield return null;
            }
        }
    }
}
