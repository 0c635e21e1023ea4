/*
 * A condition node that decides once, at start. It succeeds when "host mode equals mode" matches
 * equal, and fails otherwise.
 */
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree {

	public sealed class SceneNpc_IsMode: SceneActBase {
		public ActionMode mode;
		public bool equal;

		protected override void OnStart(SceneInput input, SceneOutput output) {
			var ctx = GetContext<DefaultContext>(input);
			bool isEqual = input.host.mode == mode;
			// For example, equal false with a host in a different mode gives isEqual false. That
			// matches, so the result is COMPLETE and then Success.
			ctx.status = isEqual == equal ? CompStatus.COMPLETE : CompStatus.FAILURE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return GetContext<DefaultContext>(input).status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
		}
	}
}
