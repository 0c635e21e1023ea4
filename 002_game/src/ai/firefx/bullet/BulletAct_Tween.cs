/*
 * Tweens a bullet from its current position to its destination with an easing curve, optional
 * looping and a time-scaled duration. OnStart faces the bullet along the path and configures the
 * Context's TweenStruct, playing it from the current clock. Each update moves the bullet to the
 * tween's current value. Once the tween reports STOPPED, the Context snaps the bullet to the
 * destination, resets the tween, drops the bullet and completes.
 */
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;
using game.ai.entity;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using pure.utils.timeScale;
using pure.utils.tween;

namespace game.ai.firefx.bullet
{
    public sealed class BulletAct_Tween: BulletAction
    {
        public float              duration;

        public TimeScaleType      durationScaleType;

        public OrientMode         orientMode;

        public EaseType           easeType;

        public TweenWrapMode      loopType;

        public int                loops;

        private class Context: BTContext
        {
            internal IBullet bullet;
            internal Vector3 dst;

            #region tween

            /// <summary>
            /// The tween instance is created once per context and reset on clean, so each start
            /// reconfigures the same object.
            /// </summary>
            internal readonly TweenStruct<Vector3> tween = new TweenStruct<Vector3>();

            #endregion

            internal void MoveTo(Vector3 v)
            {
                // The null check lets Stop and late updates run safely after clear has released
                // the bullet.
                if (this.bullet != null) this.bullet.MoveTo(v);
            }

            internal void Stop(Vector3 pos)
            {
                MoveTo(pos);
                clear();
                status = CompStatus.COMPLETE;
            }

            private void clear()
            {
                tween.Reset();
                this.bullet = null;
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            IBullet bullet = input.bullet;

            bullet.orientMode = orientMode;

            Vector3 source = bullet.position;
            Vector3 target = bullet.destinty;

            Vector3 dir = (target - source).normalized;

            UpdateRotate(dir, bullet);

            ctx.status = CompStatus.RUNING;
            ctx.bullet = bullet;
            ctx.dst = target;


            // The duration is divided by the scale read once at start. A duration of 2 with scale
            // 0.5 gives a 4-second tween, and later scale changes do not affect it.
            float timeScale = bullet.timeScale.GetScale(durationScaleType);

            ctx.tween.SetEndValue(target)
                .SetStartValue(source)
                .SetEaseType(easeType)
                .SetDuration(duration/timeScale)
                .SetLoopType(loopType)
                .SetLoopCount(loops)
                .Play(input.now);
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            if (ctx.status == CompStatus.RUNING)
            {
                ctx.MoveTo(ctx.tween.Update(input.now));

                if (ctx.tween.state == TweenState.STOPPED)
                {
                    // Snapping to the stored destination ensures the final position is exact even
                    // if the last tween value fell short.
                    ctx.Stop(ctx.dst);
                }
            }

            return ctx.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : BehaviorStatus.Success;
        }
    }
}
