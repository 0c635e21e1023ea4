/*
 * Behavior action for the chaos buff: while the buff flag is set, its context fires the skill in
 * slot 0 at random points around the entity, one attack at a time, and disposes the running attack
 * when the buff ends. Start, tick and cleanup follow the shared buff context.
 */
using System.Diagnostics;
using game.ai.entity;
using game.ai.runner;
using game.ai.machine.vo;
using game.lua;
using game.mono.data;
using game.physic;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.machine.action.buff {

	public class AIAct_BuffChaos : CpxAction  {

		#region Context

		class Context : RpxBuffContext {

			AttackRunner _runner;

			override protected BuffControlMode buffMode {
				get { return BuffControlMode.Chaos; }
			}

			override protected void OnBuffEnter() {
				// A non-host entity only gets an error log; the buff still runs.
				if (!model.isHost) {
					UnityEngine.Debug.LogError("Buff Chaos if for host only");
				}
			}

			override protected void UpdateBuff(double now) {

				// A finished attack is disposed and a new one is fired in the same update.
				if (_runner != null) {
					_runner.Tick(now);
					if (_runner.Done) {
						remove_fire();
					}
				}

				if (_runner == null) {
					tryfire();
				}
			}

			private void tryfire() {
				var io = new OperationVO() { slot = 0 };
				AttackVO vo;
				// With no skill for slot 0 nothing fires, and the next update tries again.
				if (!BridgeSkillUtils.TryGetSkillByIO(io, out  vo)) return;
				// Two random draws set the heading and the distance, and the entity turns to that
				// heading; with a range of 2 to 6, a draw of 0.5 gives 4 units.
				var ang = model.nextRandom * 360f;
				var off = VectorMath.Rotate(Vector3.forward, ang);
				off = off.normalized * Mathf.Lerp(vo.minRange, vo.maxRange, model.nextRandom);
				model.orientation = ang;
				vo.position = model.position + off;
				_runner = new AttackRunner();
				_runner.SetVO(vo)
					   .SetEntity(model)
					   .Enter();
			}

			private void remove_fire() {
				if (_runner != null) {
					_runner.Dispose();
					_runner = null;
				}
			}

			override protected void OnBuffExit() {
				remove_fire();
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
