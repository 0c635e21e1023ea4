/*
 * Drives the host entity's movement from its Move operation input while this skill action runs,
 * through a PushMoveRunner kept in each input's Context. OnStart either completes at once
 * (stopOnRelease set and no Move input) or enters the runner for a host-controlled entity and
 * records the start time. OnUpdate then ends the action on release (with stopOnRelease) or once
 * duration has passed, and otherwise advances the runner while Move input exists or pauses it when
 * it does not. Cleaning the context exits the runner, so ending the action stops the push
 * movement.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using UnityEngine;
using game.ai.entity;
using game.ai.runner;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.mathTools;

namespace game.ai.firefx.io {
    [Firefx(D = "按住技能期间，处理玩家的移动控制")]
    public sealed class FireFxAct_ControlMove : FirefxAction {

        public float forcast;
        /// <summary>
        /// Passed to the runner through SetEntity when the action starts on a host-controlled
        /// entity.
        /// </summary>
        public float speed;
        /// <summary>
        /// Compared with input.now minus the start time. A value of 0 ends the action at the first
        /// update whose time is past the start time.
        /// </summary>
        public float duration;
        public bool updateOrient = true;
        public bool stopOnRelease;

        /// <summary>
        /// Destination callback for the runner. It uses the Move operation's world point when one
        /// exists, and otherwise Vector3.forward rotated by the entity's orientation. It returns
        /// true on both paths, so the runner always gets a value.
        /// </summary>
        private static bool get_destiny(IModelEntity entity, out UnityEngine.Vector3 dst) {
            OperationVO vo;
            if (entity.operation.TryGet(OperationCode.Move, out vo)) {
                dst = vo.world;
                return true;
            }
            dst = pure.utils.mathTools.VectorMath.Rotate(UnityEngine.Vector3.forward, entity.orientation);
            return true;
        }

        protected override void OnStart(FireFxInput input, FireFxOutput output) {
            var ctx = GetContext<Context>(input);
            // Checked before any runner setup, so a skill started without Move input under
            // stopOnRelease completes without entering the runner.
            if (in_stop_mode(input.host)) {
                ctx.status = CompStatus.COMPLETE;
            }
            else {
                if (input.host.isHost) {
                    ctx.runner.SetEntity(input.host, speed).SetGetDestinyCallBack(get_destiny).SetUpdateOrient(updateOrient).SetUpdateAnimator(false).Enter();
                }
                else {
                    // A non-host entity never drives the runner but still stays RUNING until
                    // release or timeout.
                    ctx.runner.Exit();
                }
                ctx.startTime = input.now;
                ctx.status = CompStatus.RUNING;
            }
        }

        private bool in_stop_mode(IModelEntity entity) {
            if (!stopOnRelease) return false;
            OperationVO move;
            return !entity.operation.TryGet(OperationCode.Move, out move);
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output) {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING) {
                OperationVO move;
                var op = input.host.operation.TryGet(OperationCode.Move, out move);
                // Release is tested before the timeout, so it ends the action even inside the
                // duration. Pause is reached only when stopOnRelease is false and there is no Move
                // input.
                if (!op && stopOnRelease) {
                    ctx.status = CompStatus.COMPLETE;
                }
                //1.持续时间内
                else if (input.now - ctx.startTime > duration) {
                    ctx.status = CompStatus.COMPLETE;
                }
                else if (op) {
                    ctx.runner.Update(input.now);
                }
                else {
                    ctx.runner.Pause();
                }
            }
            // RUNING maps to Running, and both completion paths map to Success.
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }

        /// <summary>
        /// Per-input state for this action. Clean exits the runner so that movement does not
        /// outlive the action.
        /// </summary>
        private class Context : BTContext {
            internal double startTime;
            internal PushMoveRunner runner = new PushMoveRunner();

            private void clear() {
                runner.Exit();
            }

            protected override void Clean() {
                base.Clean();
                clear();
            }
        }
    }
}
