/*
 * Moves a bullet in a straight line from its current position toward its destination at a constant
 * time-scaled speed. OnStart records the start point, the unit direction and the total distance in
 * a per-input Context. It then places and orients the bullet. Each update recomputes the position
 * from the accumulated time rather than adding per-frame steps. The node succeeds once the
 * travelled distance exceeds the start-to-destination distance.
 */
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;
using game.ai.entity;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using pure.utils.timeScale;

namespace game.ai.firefx.bullet
{
    public sealed class BulletAct_Fall: BulletAction
    {
        public float                   speed;

        public OrientMode              orientMode;

        public TimeScaleType           speedScaleType = (TimeScaleType)0;

        private class Context: BTContext
        {
            internal Vector3        position;
            internal Vector3        dir;
            /// <summary>
            /// Holds the full start-to-destination distance; it must be read from dir before dir is
            /// normalized.
            /// </summary>
            internal float          threshhold;
            internal double         prevTime;
            internal double         passTime;

            protected override void Clean()
            {
                base.Clean();
                position      = Vector3.zero;
                dir           = Vector3.zero;
                threshhold    = 0;
                prevTime      = 0;
                passTime      = 0;
            }
        }

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            IBullet bullet = input.bullet;

            bullet.orientMode = orientMode;

            Vector3 firePoint = bullet.position;
            Vector3 toPoint   = bullet.destinty;

            Vector3 position = firePoint;
            ctx.position = position;
            // If the destination equals the start, the distance is zero and normalized gives a
            // zero vector, so the bullet stays put and finishes on the first update where the
            // distance travelled is positive.
            ctx.dir = (toPoint - position);
            ctx.threshhold = ctx.dir.magnitude;
            ctx.dir = ctx.dir.normalized;
            bullet.MoveTo(ctx.position);
            UpdateRotate(ctx.dir, bullet);
            ctx.status = CompStatus.RUNING;
            ctx.prevTime = input.now;
            ctx.passTime = 0;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            if (ctx.status == CompStatus.RUNING)
            {
                input.bullet.timeScale.CalcTime(input.now, speedScaleType, ref ctx.prevTime, ref ctx.passTime);
                // Distance is speed times total scaled time. For example, speed 5 and passTime 1.2
                // give 6 units along dir from the start point.
                float dist = (float)ctx.passTime * speed;

                Vector3 pos = dist * ctx.dir + ctx.position;

                input.bullet.MoveTo(pos);

                // The move is not clamped to the threshold, so the last update can place the
                // bullet slightly past the destination before the node completes.
                if (ctx.threshhold < dist)
                {
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            return ctx.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : BehaviorStatus.Success;
        }
    }
}
