/*
 * Unloads the entity's main scene and then its extra scene, each by path and only if Unity reports
 * it loaded, waiting for each operation to finish. Finally it releases the entity's bundles. The
 * order is the reverse of SceneLoader_Runtime, which loads the extra scene first.
 */
using pure.assetdb;
using pure.lua;
using XLua;
using pure.stateMachine.core;
using pure.utils.task;
using pure.utils.task.interfaces;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;
using game.mediator;
using game.mediator.bar;
using game.manager;
using game.mono.interfaces;
using game.mono.manager;
using game.mono.mono;
using System.Collections.Generic;
using pure.scene;
using pure.utils.memory;

namespace game.entity.scene
{
    public class SceneAct_UnloadScene : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_UnloadScene OnStart");
            base.GetContext<RpxProgress>(input).Start(process(input));
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<RpxProgress>(input);
            return context.MoveNext();
        }


        private static IEnumerator process(CpxInput input)
        {
            var scene = input.GetEntity<SceneEntity>();
            var ld = scene.loadData;

            // Empty names are skipped, and a scene that is not loaded gives a null operation, so
            // its wait ends at once.
            if(!string.IsNullOrEmpty(ld.scene))
            {
                var op = get_unloader(ld.scene);
                while(op != null && !op.isDone)
                {
                    yield return null;
                }
            }


            if(!string.IsNullOrEmpty(ld.extra))
            {
                var op = get_unloader(ld.extra);
                while(op != null && !op.isDone)
                {
                    yield return null;
                }
            }

                // Bundles are removed only after both unloads have finished.
                scene.RemoveBundles();
        }




        private static AsyncOperation get_unloader(string file)
        {
            // Looks the scene up by path; an invalid or unloaded scene reports isLoaded false, and
            // then no unload is started.
            var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByPath(file);
            AsyncOperation ret = null;
            if (scene.isLoaded)
            {
                ret = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene);
            }
            return ret;
        }
    }
}
