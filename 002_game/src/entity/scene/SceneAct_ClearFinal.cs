/*
 * A one-shot scene action that logs and flags the SceneEntity with MarkWillDispose rather than
 * disposing it directly. It then sets its context to COMPLETE, so the step finishes and OnUpdate
 * returns Success.
 */
using game.mono.manager;
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace game.entity.scene
{
    public class SceneAct_ClearFinal : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ett = input.GetEntity<SceneEntity>();
            ett.Print("SceneAct_ClearFinal OnStart");

            ett.MarkWillDispose();

            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
			return BehaviorStatus.Success;
		}
    }
}
