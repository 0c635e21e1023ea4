/*
 * Opens a panel by calling the show function of the Lua table named panel, passing the host id. It
 * can also wait for that panel to close. With waitClose, show must return the panel's name so its
 * mediator can be watched.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using XLua;
using game.mediator;

namespace game.ai.scenetree {

	public sealed class SceneNpc_OpenFuncPanel: SceneActBase {
		public string panel;
		public bool waitClose;
		public bool closeOnStop;

		class Context: BTContext {
			internal MediatorCore view;
			internal bool alreadyOpen;
		}

		protected override void OnStart(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			LuaManager.TryGet(panel, out LuaTable tb);
			LuaFunction func = tb.Get<LuaFunction>("show");
			if(waitClose) {
				string name = func.Func<long, string>(input.host.id);
				// A null or empty name throws, because there would be no mediator to watch.
				if(string.IsNullOrEmpty(name)) {
					throw new Exception($"{panel}.show must return the panel name");
				}
				ctx.view = PanelManager.GetMediator(name);
				// Records whether the panel is already visible. Completion needs the panel to be
				// seen active and then inactive.
				ctx.alreadyOpen = ctx.view.active;
				ctx.status = CompStatus.RUNING;
			} else {
				func.Action(input.host.id);
				ctx.status = CompStatus.COMPLETE;
			}
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			if(ctx.status == CompStatus.RUNING && waitClose) {
				if(ctx.view.active) {
					ctx.alreadyOpen = true;
				}
				// For example, if the panel appears on the second tick and closes on the fifth,
				// alreadyOpen turns true at tick two and the node completes at tick five.
				if(ctx.alreadyOpen && !ctx.view.active) {
					ctx.status = CompStatus.COMPLETE;
				}
			}
			// Without waitClose the status is COMPLETE from the start, so this returns Success at
			// once.
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
		}
	}
}
