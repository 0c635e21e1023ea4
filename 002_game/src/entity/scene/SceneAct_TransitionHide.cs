/*
 * Closes the loading transition. It hides the panel stored in the load data, waits out its fade,
 * then disposes the progress bar and clears it; with no panel it finishes at once.
 */
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;
using pure.utils.task;
using System.Collections;
using UnityEngine;
using game.manager;
using game.mono.mono;
using game.mono.manager;
using game.mediator;

namespace game.entity.scene
{
        public class SceneAct_TransitionHide : CpxAction
        {
            protected override void OnStart(CpxInput input, CpxOutput output)
            {
                var scene = input.GetEntity<SceneEntity>();
                scene.Print("SceneAct_TransitionHide OnStart");
                var context = base.GetContext<RpxProgress>(input);
                context.Start(process(input));
            }

            private static IEnumerator process(CpxInput input)
            {
                var scene = input.GetEntity<SceneEntity>();
                var ld = scene.loadData;
                var panel = ld.transitionPanel;
                // A null panel ends the coroutine, and so the action, immediately, leaving any
                // progress bar as it is.
                if (panel == null) yield break;
                panel.Hide();
            
                while (panel.fading)
                {
                    yield return null;
                }
                if (ld.progressBar != null)
                {
                    ld.progressBar.Dispose();
                    // Assigning null through the setter also removes the load data from the old
                    // bar.
                    ld.progressBar = null;
                }
            }

            protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
            {
                var context = base.GetContext<RpxProgress>(input);
                return context.MoveNext();

            }

        }
}
