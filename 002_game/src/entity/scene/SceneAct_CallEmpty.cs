/*
 * A one-shot scene action that does all its work in OnStart: it logs, raises the Empty scene event
 * on the SceneEntity and sets its RpxZero context to COMPLETE, so OnUpdate simply reports Success.
 */
using game.mono.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.entity.scene
{
    public class SceneAct_CallEmpty : CpxAction
    {

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ett = input.GetEntity<SceneEntity>();
            ett.Print("SceneAct_CallEmpty OnStart");

            ett.Invoke(SceneEventType.Empty);

			var context = GetContext<RpxZero>(input);
			context.status = CompStatus.COMPLETE;

		}

		protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
			return BehaviorStatus.Success;

		}
    }
}
