/*
 * Sets the host's action mode to the configured value and succeeds on the same tick.
 * SceneNpc_IsMode reads this same host.mode.
 */
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree {

	public sealed class SceneNpc_ChangeMode: SceneActBase {
		public ActionMode mode;

		protected override void OnStart(SceneInput input, SceneOutput output) {
			input.host.mode = mode;
			var ctx = GetContext<DefaultContext>(input);
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return BehaviorStatus.Success;
		}
	}
}
