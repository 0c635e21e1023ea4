/*
 * Keeps a bullet alive for a fixed, time-scaled duration while watching the fire-effect controller
 * that owns it. Each running update checks whether that controller has been disposed and, if so,
 * flags the bullet for disposal. The update then advances the elapsed time held in the per-input
 * Context through input.TimeUp. The node succeeds once the duration has passed.
 */
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using pure.utils.timeScale;

namespace game.ai.firefx.bullet
{
    public class BulletAct_DisposeWithRunner: BulletAction
    {
        public float           duration;
        public TimeScaleType   durationScaleType;

        private class Context: BTContext
        {
            internal double prevTime;
            internal double passTime;
        }

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);
            // prevTime starts at the current clock and passTime at zero so TimeUp measures only
            // time spent in this node.
            ctx.prevTime = input.now;
            ctx.passTime = 0;
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            if (ctx.status == CompStatus.RUNING)
            {
                IFireFxControl runner = input.ctrl;

                // The dispose flag is raised on every running tick after the controller is gone,
                // not just once, and it does not end the node by itself.
                if (runner.isDisposed)
                {
                    input.bullet.MarkWillDispose();
                }

                if (input.TimeUp(durationScaleType, duration, ref ctx.prevTime, ref ctx.passTime))
                {
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            if (ctx.status == CompStatus.RUNING
                && input.TimeUp(durationScaleType, duration, ref ctx.prevTime, ref ctx.passTime))
            {
                ctx.status = CompStatus.COMPLETE;
            }

            return ctx.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : BehaviorStatus.Success;
        }
    }
}
