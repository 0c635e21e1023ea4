/*
 * Replaces the host's action tree for one type and phase with a tree source looked up by instance
 * id, and completes on the same tick.
 */
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;
using pure.lua;
using XLua;
using game.mono.ai;
using pure.utils.memory;

namespace game.ai.scenetree {

	public sealed class SceneNpc_ChangeActionSource: SceneActBase {
		public ActionType mode;
		public ActionPhase phase;
		/// <summary>
		/// Instance id of a TreeSource&lt;SceneActRoot&gt;, resolved in OnStart.
		/// </summary>
		public int action;

		protected override void OnStart(SceneInput input, SceneOutput output) {
			var source = GameObjectUtils.InstanceIdToObject<TreeSource<SceneActRoot>>(action);
			// If the id resolves to nothing, the collection is left unchanged and the node still
			// succeeds, without logging.
			if(source) {
				input.host.actionCollection.Change(mode, phase, source);
			}
			var ctx = GetContext<DefaultContext>(input);
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return BehaviorStatus.Success;
		}
	}
}
