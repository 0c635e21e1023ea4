/*
 * Behavior action for an assist entity that measures the distance to its follow target, picks a
 * band from the entity's follow distance table, and writes that band index into the machine's
 * assist parameter once the band's stand time has passed. The per-input context carries the
 * pending band, the applied band and the wait deadline between ticks.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.manager;
using game.mono.data;
using game.physic;
using pure.behavior;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.action.assist {
	public class AIAct_AssistCheckDistance : CpxAction {

		#region Context

		class Context : RpxContext {
			internal double timeToMovenext;
			internal IModelEntity target;
			internal int nextCeoff;
			internal int ceoff;
			internal FollowDistance[] followDistance;

			override protected void Clean() {
				target = null;
				// -1 matches no band, so the first tick always starts a stand timer.
				nextCeoff = -1;
				ceoff = -1;
				timeToMovenext = 0;
				followDistance = null;
			}
		}

		#endregion Context

		override protected void OnStart(CpxInput input, CpxOutput outpu) {

			var self = input.GetEntity<IModelEntity>();
			var target = self.targets.Get(TargetType.Follow);

			var ctx = GetContext<Context>(input);

			ctx.followDistance = self.data.assist.determindDistance;
			// A missing table stops the action with an exception.
			if (ctx.followDistance == null) {
				throw new System.Exception(string.Format("{0} [{1}],Assist_Data is null", self, self.name));
			}

			ctx.nextCeoff = -1;
			ctx.ceoff = -1;
			ctx.timeToMovenext = 0;
			ctx.target = target;

			ctx.status = pure.database.structure.tree.CompStatus.RUNING;
		}


		override protected BehaviorStatus OnUpdate(CpxInput input, CpxOutput  outpu) {
			var ctx = GetContext<Context>(input);
			tick(ctx, input);
			return default(BehaviorStatus);
		}


		static private void tick(Context ctx, CpxInput input) {
			var self = input.GetEntity<IModelEntity>();

			// The target is fetched again when it was not found at start.
			if (ctx.target == null) {
				ctx.target = self.targets.Get(TargetType.Follow);
			}

			if (ctx.target == null) {
				pure.utils.debug.GlobalLogger.Error(string.Format("{0} target lost", self.name));
				return;
			}

			var now=input.now;

			get_setting(self, ctx, out var index, out var setting);
			// Entering a new band restarts the wait with that band's stand time, so flickering
			// across a boundary keeps delaying the switch.
			if (index != ctx.nextCeoff) {
				ctx.timeToMovenext = now + setting.standTime;
				ctx.nextCeoff = index;
			}

			// Band 0 is applied at once without waiting for the timer.
			if (ctx.ceoff!= ctx.nextCeoff
				&& (now >= ctx.timeToMovenext || ctx.nextCeoff == 0)) {
				input.control.GetParam().SetInt(AIMachineParameter.ASSIST_CEOFF, index);
				ctx.ceoff = ctx.nextCeoff;
			}
		}


		/// <summary>
		/// Scans from the last band down and takes the first whose threshold is at or below the
		/// current distance, falling back to band 0; with thresholds 0, 5, 10 and distance 7 the
		/// result is band 1.
		/// </summary>
		static void get_setting(IMovable model, Context ctx, out int index, out FollowDistance setting) {
			var dis = ctx.target.DistanceTo(model);
			index = 0;
			var i = ctx.followDistance.Length;
			while (--i >= 0) {
				if (dis >= ctx.followDistance[i].distance) {
					index = i;
					break;
				}
			}
			setting = ctx.followDistance[index];
		}
	}

}
