/*
 * A one-shot scene action that disposes every entity through EntityManager and calls Clear on the
 * scene-life main-thread ticker heap, which AnimAudioPlayer also registers with. It then logs and
 * sets its context to COMPLETE.
 */
using game.mono.manager;
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.ticker;
using UnityEngine;

namespace game.entity.scene
{
    public class SceneAct_ClearEntity : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            EntityManager.DisposeAllEntities();
            GameTicker.mainThreadSceneLife.Clear();

            var ett = input.GetEntity<SceneEntity>();
            ett.Print("SceneAct_ClearEntity OnStart");

            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
			return BehaviorStatus.Success;
		}
    }
}
