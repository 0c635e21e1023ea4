/*
 * Fades a bullet in or out with a dissolve effect over a time-scaled duration. OnStart reuses or
 * attaches a BulletDissolver on the bullet, sets the start and end dissolve values, and stores the
 * timing in a per-input Context. Each update maps elapsed over duration onto that range and pushes
 * it to the dissolver. When the context is cleaned, the effect is switched off and the bullet's
 * visibility is set to the show flag.
 */
using UnityEngine;
using game.ai.firefx.bullet.auxiliary;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using pure.utils.timeScale;

namespace game.ai.firefx.bullet
{
    public class BulletAct_Dissolve: BulletAction
    {
        public float        duration;
        public TimeScaleType timeScaleType;
        public bool         show;

        private class Context: BTContext
        {
            /// <summary>
            /// x is the dissolve value at the start and y at the end: (1, 0) when showing, (0, 1)
            /// when hiding.
            /// </summary>
            internal           Vector2 range;

            internal           IBullet bullet;
            internal           bool    show;

            internal           double passTime;
            internal           double prevTime;
            internal           float  duration;

            #region calc
            public BulletDissolver disolver;
            #endregion

            protected override void Clean()
            {
                base.Clean();
                clear();
            }

            private void clear()
            {
                if(disolver != null) disolver.Set(false, 0);
                // The final visibility depends on show, so a fade-out leaves the bullet hidden and
                // a fade-in leaves it visible once the effect is removed.
                if (this.bullet != null) this.bullet.visible = show;
                this.bullet = null;
            }
        }

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);
            // A non-positive duration is rewritten to 0.1 on the action itself, which also
            // prevents division by zero in OnUpdate.
            if (duration <= 0) duration = 0.1f;

            IBullet bullet = input.bullet;

            ctx.show       = show;
            ctx.bullet     = bullet;
            ctx.range      = show ? new Vector2(1f, 0) : new Vector2(0, 1f);
            ctx.prevTime   = input.now;
            ctx.passTime   = 0;
            ctx.duration   = duration;

            // The bullet keeps an existing dissolver if it has one, so repeated dissolves share a
            // single attachment.
            var attach = bullet.GetAttach<BulletDissolver>() ?? bullet.Attach<BulletDissolver>(new BulletDissolver());
            attach.Set(true, ctx.range.x);

            ctx.status     = CompStatus.RUNING;
            ctx.disolver   = attach;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            var ctx = GetContext<Context>(input);

            input.bullet.timeScale.CalcTime(input.now, timeScaleType, ref ctx.prevTime, ref ctx.passTime);

            float current = (float) ctx.passTime / ctx.duration;

            Vector2 range = ctx.range;

            // Mathf.Lerp clamps its factor to 0..1. With show = true, duration 0.5 and passTime
            // 0.25, the ratio is 0.5 and the value is Lerp(1, 0, 0.5) = 0.5. Past the duration it
            // stays at range.y.
            current = Mathf.Lerp(range.x, range.y, current);

            ctx.disolver.Set(true, current);
            
            // Strictly greater than, so the node succeeds on the first update after passTime
            // exceeds the duration.
            return ctx.passTime > ctx.duration
                ? BehaviorStatus.Success
                : BehaviorStatus.Running;
        }
    }
}
