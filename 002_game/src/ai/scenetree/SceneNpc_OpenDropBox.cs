/*
 * Waits until the host has a runtime controller, then opens its drop box once through the Lua
 * bridge and completes.
 */
using game.ai.entity;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree {

	public sealed class SceneNpc_OpenDropBox: SceneActBase {

		protected override void OnStart(SceneInput input, SceneOutput output) {
			DefaultContext ctx = GetContext<DefaultContext>(input);
			ctx.status = CompStatus.RUNING;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			DefaultContext ctx = GetContext<DefaultContext>(input);
			if(ctx.status == CompStatus.RUNING) {
				IModelEntity host = input.host;
				// Polled on each tick. With no controller, the status stays RUNING and the node
				// keeps running.
				bool hasControler = host.runtimeController != null;
				if(hasControler) {
					BridgeCallLua.OpenDropBox(input.host);
					// Marking COMPLETE stops later ticks from calling OpenDropBox again.
					ctx.status = CompStatus.COMPLETE;
				}
			}
			// Get maps the stored status to the BehaviorStatus returned to the tree.
			return ctx.status.Get();
		}
	}
}
