/*
 * Waits until no asset load is in progress, then in a single frame clears the scene-life pools,
 * objects and coroutines, frees scene-life asset memory, fires the Lua level-loaded hook, and
 * writes the version file if any stream loads were counted. OnStart hands the coroutine to the
 * node's RpxProgress context, and OnUpdate advances it and reports its status.
 */
using System.Collections;
using game.mono.manager;
using pure.assetdb;
using pure.behavior;
using pure.entity;
using pure.lua;
using pure.stateMachine.machine;
using pure.utils.memory;
using pure.utils.task;

namespace game.entity.scene
{
    public class SceneAct_ClearMemory : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_ClearMemory OnStart");
            
            GetContext<RpxProgress>(input).Start(process());
        }

        private static IEnumerator process()
        {
            while (true)
            {
                // Polled once per frame with no time limit. The node stays running for as long as
                // any load is pending.
                if (Asset.loadingCount == 0)
                {
                    GameObjectPool.ClearPool(LifeMode.SceneLife);
                    GameObjectPool.PurgePool(LifeMode.LongLife);
                    GameObjectUtils.DestroySceneLifeObject();
                    RuntimeObject.Destory();
                    
                    CoroutineTask.StopCoroutine(LifeMode.SceneLife);
                    AssetDB.FreeMemory(AssetLife.SceneLife); // 释放内存
                    LuaManager.levelLoaded?.Invoke();
                    
                    // The counter is reset before the write, so the AssetDB instance passed to
                    // VerFile.Write already shows zero.
                    if (AssetDB.instance.streamLoaded > 0)
                    {
                        AssetDB.instance.streamLoaded = 0;
                        entry.VerFile.Write(AssetDB.instance);
                    }

                    break;
                }

                yield return null;
            }
        }
        
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return GetContext<RpxProgress>(input).MoveNext();
        }
    }
}
