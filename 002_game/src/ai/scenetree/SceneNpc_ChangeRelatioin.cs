/*
 * Sets the host's relation to the configured value, Enemy by default, and succeeds on the same
 * tick.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree {

	public sealed class SceneNpc_ChangeRelatioin: SceneActBase {
		public Relation relation = Relation.Enemy;

		protected override void OnStart(SceneInput input, SceneOutput output) {
			// The assignment happens in OnStart, so OnUpdate has nothing left to do and returns
			// Success.
			input.host.relation = relation;
			var ctx = GetContext<DefaultContext>(input);
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return BehaviorStatus.Success;
		}
	}
}
