/*
 * Removes the host's cached action entry for the configured type and phase, then succeeds on the
 * same tick. It uses the same type-and-phase key as SceneNpc_ChangeActionSource.
 */
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree {

	public sealed class SceneNpc_ClearActionCache: SceneActBase {
		public ActionType mode;
		public ActionPhase phase;

		protected override void OnStart(SceneInput input, SceneOutput output) {
			input.host.actionCollection.RemoveCacheAt(mode, phase);
			var ctx = GetContext<DefaultContext>(input);
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return BehaviorStatus.Success;
		}
	}
}
