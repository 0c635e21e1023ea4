/*
 * Toggles a scene-wide input lock and keeps a matching blocker registered with SceneManager,
 * finishing on the tick it starts.
 */
using game.ai.entity;
using game.mono.manager;
using pure.behavior;
using pure.database.structure.tree;
using game.mediator;
using System.Collections.Generic;

namespace game.ai.scenetree {
	public sealed class SceneAct_LockIO: SceneActBase{
		/// <summary>
		/// When true, the node pushes and registers a new blocker. When false, it unregisters the
		/// most recently pushed one.
		/// </summary>
		public bool locked;

		class PlotLocker: IControlBlocker {
			SceneSpecialMode IControlBlocker.sceneMode => SceneSpecialMode.IOLock;
		}

		/// <summary>
		/// Static, so it is shared by every instance. An unlock node releases the last lock pushed
		/// by any lock node, in LIFO order. Unlocking with an empty stack only writes
		/// SceneIO.locked.
		/// </summary>
		static readonly Stack<PlotLocker> stack = new Stack<PlotLocker>();
		protected override void OnStart(SceneInput input, SceneOutput output) {
			SceneIO.locked = locked;
			if(locked) {
				var b = new PlotLocker();
				stack.Push(b);
				SceneManager.AddLocker(b);
			} else if(stack.Count > 0) {
				SceneManager.RemoveLocker(stack.Pop());
			}
			var ctx = GetContext<DefaultContext>(input);
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return BehaviorStatus.Success;
		}
	}
}
