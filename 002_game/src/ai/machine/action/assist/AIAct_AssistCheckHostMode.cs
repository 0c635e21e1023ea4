/*
 * Behavior action for an assist entity that keeps running while its follow target exists, is not
 * disposed and is not attacking, and fails as soon as any of these stops holding.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.manager;
using game.mono.data;
using pure.behavior;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.action.assist {
	/// <summary>
	/// check the host , snap to another is it is busy
	/// </summary>
	public class AIAct_AssistCheckHostMode : CpxAction {

		override protected void OnStart(CpxInput input, CpxOutput outpu) {
			var model = input.GetEntity<IModelEntity>();
			var ctx = GetContext<RpxZero>(input);
			ctx.status = check(model)
						 ? pure.database.structure.tree.CompStatus.FAILURE
						 : pure.database.structure.tree.CompStatus.RUNING;
		}


		override protected BehaviorStatus OnUpdate(CpxInput input, CpxOutput  outpu) {
			var ctx = GetContext<RpxZero>(input);
			// Once failed the status stays failed; the check repeats only while still running.
			if (ctx.status == pure.database.structure.tree.CompStatus.RUNING) {
				var model = input.GetEntity<IModelEntity>();
				if (check(model)) {
					ctx.status = pure.database.structure.tree.CompStatus.FAILURE;
				}
			}
			return ctx.status.Get();
		}


		static bool check(IModelEntity model) {
			var target = model.targets.Get(TargetType.Follow);
			if (target == null || target.isDisposed) return true;

			var mode = target.mode;

			// Only the Attack mode counts as busy; every other mode keeps the action running.
			if (mode != ActionMode.Attack) return false;

			return true;
		}
	}



}
