/*
 * Turns a host-controlled entity to face its Move operation's world point on every update, for the
 * given duration, and then completes. Non-host entities do not turn but still wait out the
 * duration. The start time is kept per input in Context.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.io {
    [Firefx(D = "按住技能期间，处理玩家的移动控制")]
    public sealed class FireFxAct_ControlOrient : FirefxAction {

        public string notifier;
        public float notifyInterval;
        public float duration;
        
        protected override void OnStart(FireFxInput input, FireFxOutput output) {
            var ctx = GetContext<Context>(input);
            ctx.startTime = input.now;
            ctx.status = CompStatus.RUNING;
        }


        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output) {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING) {
                var host = input.host;
                var now = input.now;
                // The elapsed time is measured in the units of input.now. The action completes on
                // the first update where the elapsed time strictly exceeds duration.
                if (now - ctx.startTime > duration) {
                    ctx.status = CompStatus.COMPLETE;
                }
                else if (host.isHost) {
                    OperationVO move;
                    if (host.operation.TryGet(OperationCode.Move, out move)) {
                        host.LookAt(move.world);
                    }
                }
            }
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }

        private class Context : BTContext {
            internal double startTime;
        }
    }
}
