/*
 * Condition that succeeds once a Message_Attack whose sideB is the host is found through
 * MessageManager. It fails if none appears within the duration, measured in the chosen time scale.
 * The message query runs in OnStart and again on each running update. One static filter is shared
 * by every instance; its id is set to the host's id just before each query.
 */
using game.ai.personality.message;
using pure.behavior;
using pure.stateMachine.interfaces;
using pure.utils.timeScale;
using pure.database.structure.tree;
 

namespace game.ai.firefx.condition
{
    /// <summary>
    /// 使用者被攻击时成功，超时则失败
    /// </summary>
    [FireFxReg("当被攻击到时")]
    public sealed class FireFxCon_OnHit : game.ai.firefx.core.FirefxAction
    {
        /// <summary>
        /// The default is the enum's zero value; the default duration is 1.
        /// </summary>
        public TimeScaleType           timeScaleType = (TimeScaleType)0;
        public float                   duration      = 1;
        private class Context : BTContext
        {
            internal double prevTime;
            internal double passTime;
        }

        private class message_filter : IMessageFilter<Message_Attack>
        {
            internal long id;

            /// <summary>
            /// Messages without a sideB never match.
            /// </summary>
            public bool Check(Message_Attack val) {
                return val.sideB != null && val.sideB.id == id;
            }
        }

        private static readonly message_filter s_filter = new message_filter();
        protected override void OnStart(input.FireFxInput input, input.FireFxOutput output) {
            var ctx = GetContext<Context>(input);
            var is_pass = check(input.host);
            if (is_pass) {
                ctx.status = CompStatus.COMPLETE;
            }
            else {
                ctx.status   = CompStatus.RUNING;
                // Timing starts here only when no attack was found at start.
                ctx.prevTime = input.now;
            }
        }

        private static bool check(IEntity host) {
            s_filter.id = host.id;
            var msg = MessageManager.SelectOne<Message_Attack>(s_filter);
            return msg != null;
        }

        protected override BehaviorStatus OnUpdate(input.FireFxInput input, input.FireFxOutput output) {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING) {
                var is_pass = check(input.host);
                if (is_pass) {
                    ctx.status = CompStatus.COMPLETE;
                }
                else {
                    // The timeout is checked only when no attack was found on this update, so an
                    // attack on the last update wins over the timeout.
                    var up = input.TimeUp(timeScaleType, duration, ref ctx.prevTime, ref ctx.passTime);
                    if (up) {
                        ctx.status = CompStatus.FAILURE;
                    }
                }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running :
                   ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success :
                                                      BehaviorStatus.Failure;
        }
    }
}
