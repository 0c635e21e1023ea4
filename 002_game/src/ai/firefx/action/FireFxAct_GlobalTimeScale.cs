/*
 * Registers a TimeScalar entry whose duetime is now plus duration, then keeps the node Running
 * until that duration has elapsed.
 */
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.ticker;

namespace game.ai.firefx.action
{
    // ___ GLOBAL_TIME_SCALE _____________________________________________________________
    /*** 调整时间尺度 */
    public sealed partial class FireFxAct_GlobalTimeScale : FirefxAction
    {
        // ___ VARS __________________________________________________________________

        public float  scale;
        public float  duration;

        // ___ METHODS _______________________________________________________________

        private class Context : BTContext
        {
            /// <summary>
            /// Start of this run. OnUpdate measures elapsed time from here rather than reading the
            /// registered entry's duetime.
            /// </summary>
            internal double startTime;
        }

        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<Context>( input );

            TimeScalar.Add( new TimeScalar {scalar = scale , duetime = input.now + duration} );

            ctx.startTime = input.now;
            ctx.status    = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<Context>( input );

            // The comparison is strictly greater. With duration 0.5 started at now 10, the node is
            // still Running at exactly 10.5 and succeeds at the first update after that.
            if( input.now - ctx.startTime > duration )
            {
                ctx.status = CompStatus.COMPLETE;
            }

            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
