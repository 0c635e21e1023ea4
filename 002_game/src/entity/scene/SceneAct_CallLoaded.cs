/*
 * A one-shot scene action that raises the Loaded event on the SceneEntity before logging. It then
 * sets its RpxZero context to COMPLETE and reports Success on every update without further work.
 */
using game.mono.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.entity.scene
{
    public class SceneAct_CallLoaded : CpxAction
    {

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ett = input.GetEntity<SceneEntity>();
            ett.Invoke(SceneEventType.Loaded);
            ett.Print("SceneAct_CallLoaded OnStart");

            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.COMPLETE;

        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
			return BehaviorStatus.Success;
		}
    }
}
