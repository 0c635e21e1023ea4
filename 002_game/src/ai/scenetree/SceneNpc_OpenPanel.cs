/*
 * Opens a panel through PanelManager with the host id. It then either completes at once or waits
 * for the panel to be shown and then hidden. The context keeps the mediator and, when closeOnStop
 * is set, hides the panel when the context is cleaned.
 */
using pure.behavior;
using pure.database.structure.tree;
using game.mediator;
using pure.utils.debug;

namespace game.ai.scenetree {

	public sealed class SceneNpc_OpenPanel: SceneActBase {
		public string panel;
		public bool waitClose;
		public bool closeOnStop;

		class Context: BTContext {
			internal MediatorCore view;
			internal bool alreadyOpen;
			internal bool autoClose;

			/// <summary>
			/// Hides the panel only when closeOnStop was set. The view and flag are reset so a
			/// reused context starts fresh.
			/// </summary>
			protected override void Clean() {
				base.Clean();
				if(view != null && autoClose) {
					view.Hide();
				}
				view = null;
				alreadyOpen = false;
			}
		}

		protected override void OnStart(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			ctx.view = PanelManager.Open(panel, input.host.id);
			ctx.autoClose = closeOnStop;
			// A missing panel logs an error but completes, so the node succeeds instead of
			// waiting.
			if(ctx.view == null) {
				ctx.status = CompStatus.COMPLETE;
				GlobalLogger.Error($"panel {panel} lost");
			} else if(waitClose) {
				// If the panel is not active yet, the node first waits for it to appear, and only
				// a later hide counts as closing.
				ctx.alreadyOpen = ctx.view.active;
				ctx.status = CompStatus.RUNING;
			} else {
				ctx.status = CompStatus.COMPLETE;
			}
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			if(ctx.status == CompStatus.RUNING && waitClose) {
				if(ctx.view.active) {
					ctx.alreadyOpen = true;
				}
				// Active followed by inactive ends the wait. A panel that never becomes active
				// keeps the node Running.
				if(ctx.alreadyOpen && !ctx.view.active) {
					ctx.status = CompStatus.COMPLETE;
				}
			}
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
		}
	}
}
