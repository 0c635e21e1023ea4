/*
 * Calls the host's NPC function through the Lua bridge and waits for its boolean callback. True
 * maps to Success and false to Failure.
 */
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree {

	public sealed class SceneNpc_CallNpcFunc: SceneActBase {

		class Context: BTContext {
			internal void callback(bool suc) {
				status = suc ? CompStatus.COMPLETE : CompStatus.FAILURE;
			}
		}

		protected override void OnStart(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			// Set before the call, so a callback that fires synchronously inside the bridge is not
			// overwritten.
			ctx.status = CompStatus.RUNING;
			BridgeCallLua.CallNpcFunc(input.host, ctx.callback);
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			// RUNING maps to Running, COMPLETE to Success, and any other status to Failure.
			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
		}
	}
}
