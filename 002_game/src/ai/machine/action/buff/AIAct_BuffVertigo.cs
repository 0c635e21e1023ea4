/*
 * Behavior action for the vertigo buff: entering clears the IsRunning animator flag and exiting
 * resets the Block integer parameter to 0, with no per-tick work. The shared buff context decides
 * whether these defaults run or a buff-supplied scene act tree runs instead.
 */
using game.ai.entity;
using game.mono.data;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.animation;

namespace game.ai.machine.action.buff {

	public class AIAct_BuffVertigo : CpxAction {

		#region Context

		class Context : RpxBuffContext {
			override protected BuffControlMode buffMode {
				get { return BuffControlMode.Vertigo; }
			}

			override protected void OnBuffEnter() {
				new AnimatorSetJob().SetBool(model, AnimatorType.IsRunning, false);
			}

			override protected void UpdateBuff(double now) {
			}

			override protected void OnBuffExit() {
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
