/*
 * Teleports the host to its recorded birth point when its data is an Aux_Npc, and completes on the
 * same tick either way.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree {

	public sealed class SceneNpc_MoveToBirthPlace: SceneActBase {
		protected override void OnStart(SceneInput input, SceneOutput output) {
			var ctx = GetContext<DefaultContext>(input);
			if(input.host.data is Aux_Npc aux) {
				input.host.MoveTo(aux.birthPoint);
			}
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			var ctx = GetContext<DefaultContext>(input);
			// OnStart always leaves COMPLETE, so this returns Success.
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
		}
	}
}
