/*
 * Asks the Lua bridge to create an interactive drop for the host using lootId, and succeeds on the
 * same tick.
 */
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree {
	public class SceneNpc_CallMakeInteractiveDrop: SceneActBase {
		public int lootId;

		protected override void OnStart(SceneInput input, SceneOutput output) {
			DefaultContext ctx = GetContext<DefaultContext>(input);
			// Completion is set before the bridge call, and OnUpdate returns Success
			// unconditionally.
			ctx.status = CompStatus.COMPLETE;
			BridgeCallLua.MakeInteractiveDrop(input.host, lootId);
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return BehaviorStatus.Success;
		}
	}
}
