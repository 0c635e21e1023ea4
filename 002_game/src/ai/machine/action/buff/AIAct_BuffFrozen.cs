/*
 * Behavior action for the frozen buff: entering stops the entity's animator by setting its speed
 * to 0, and exiting restores speed 1 and resets the Block integer parameter to 0. Nothing runs per
 * tick, and the shared buff context decides whether enter and exit run.
 */
using pure.stateMachine.machine;
using pure.behavior;
using game.ai.entity;
using game.mono.data;
using pure.utils.animation;

namespace game.ai.machine.action.buff {

	public class AIAct_BuffFrozen : CpxAction {

		#region Context

		class Context : RpxBuffContext {

			override protected BuffControlMode buffMode {
				get { return BuffControlMode.Frozen; }
			}

			override protected void OnBuffEnter() {
				new AnimatorSpeedJob().Call(model, 0f);
			}

			override protected void UpdateBuff(double now) {
			}

			override protected void OnBuffExit() {
				new AnimatorSpeedJob().Call(model, 1f);
				new AnimatorSetJob().SetInt(model, AnimatorType.Block, 0);
			}

		}
		#endregion Context

		override protected void OnStart(CpxInput input, CpxOutput outpu) {
			GetContext<Context>(input)
				.Start(input);
		}

		override protected BehaviorStatus OnUpdate(CpxInput input, CpxOutput  outpu) {
			var ctx = GetContext<Context>(input);
			ctx.Tick(input);
			return ctx.status.Get();
		}
	}
}
