/*
 * Passes a prefab name and a completion callback to a Lua function, then reports Running until Lua
 * invokes that callback.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using XLua;
using System;
using pure.utils.mathTools;
using game.ai.entity;
using pure.physic;
using game.mono.data;
using pure.scene.asset;

namespace game.ai.scenetree {
	public sealed class SceneAct_WaitButton: SceneActBase {
		public string luaFile;
		public string func;
		public string prefab;

		class Context: BTContext {
			/// <summary>
			/// Given to Lua as an Action. Calling it sets the context to COMPLETE, which the next
			/// OnUpdate reports as Success.
			/// </summary>
			internal void CallBack() {
				status = CompStatus.COMPLETE;
			}
		}

		protected override void OnStart(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			// luaFile is loaded as a module table, and func is looked up by name inside it.
			var lua = LuaManager.Require<LuaTable>(luaFile);
			var pop = lua.Get<LuaFunction>(func);
			pop.Action<string, Action>(prefab, ctx.CallBack);
			ctx.status = CompStatus.RUNING;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
		}
	}
}
