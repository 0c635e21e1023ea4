/*
 * Moves a bullet on a spiral around its launcher for a randomized, time-scaled duration. OnStart
 * converts the bullet's offset from the launcher into a flat radius, a heading angle and a height
 * difference. It then draws the duration, turn speed and outward speed from the given ranges using
 * the host's random source. Each update recomputes the position from total elapsed time as a
 * rotated, lengthened forward vector plus the centre, keeps the height offset, and faces the
 * bullet along its step. The node succeeds once elapsed time reaches the drawn duration.
 */
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.mathTools;
using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using pure.utils.timeScale;
using game.physic;

namespace game.ai.firefx.bullet
{
    public sealed class BulletAct_Twirl: BulletAction
    {
        public TimeScaleType      speedScaleType;

        public OrientMode         orientMode;

        /// <summary>
        /// Bullet keeps the launcher position captured at start as a fixed centre; any other value
        /// follows the launcher's current position each update.
        /// </summary>
        public BulletLookAtHost   central;

        /// <summary>
        /// Each Vector2 field here is a min/max range, sampled with Mathf.Lerp by a random factor
        /// at start.
        /// </summary>
        public Vector2            rotateSpeed;

        public Vector2            fowardSpeed;

        public Vector2            duration;

        public Vector2            selfDuration;

        public Vector3            euler;

        private class Context: BTContext
        {
            #region calc
            internal float length;
            internal float angle;
            internal float duration;

            //中心点
            internal Vector3 center;
            internal IMovable follow;
            internal float   rotSpeed;
            internal float   moveSpeed;
            internal double  passTime;
            internal double  prevTime;
            internal float   offsetY;

            #endregion

            protected override void Clean()
            {
                base.Clean();
                prevTime = 0;passTime = 0;
            }
        }

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            IMovable launch = input.launcher;
            IBullet bullet = input.bullet;

            bullet.orientMode = orientMode;

            Vector3 dir = bullet.position - launch.position;
            // The height is zeroed so the radius and angle are measured in the horizontal plane;
            // the vertical gap is kept separately in offsetY.
            dir.y = 0;
            ctx.length = dir.magnitude;
            ctx.angle = VectorMath.CalcOrientation(dir);
            ctx.offsetY = bullet.position.y - launch.position.y;


            ctx.center = launch.position;
            ctx.follow = launch;

            ctx.prevTime = input.now;
            ctx.passTime = 0;

            IModelEntity host = input.host;

            // The duration adds a per-bullet term scaled by bullet.index. With duration (1,3),
            // selfDuration (0.1,0.1), index 3 and random 0.5, the result is 2 + 0.3 = 2.3.
            ctx.duration = Mathf.Lerp(duration.x, duration.y, host.nextRandom)
                           + Mathf.Lerp(selfDuration.x*bullet.index, selfDuration.y*bullet.index,host.nextRandom);  
            
            ctx.rotSpeed = Mathf.Lerp(rotateSpeed.x, rotateSpeed.y, host.nextRandom);
            ctx.moveSpeed = Mathf.Lerp(fowardSpeed.x, fowardSpeed.y, host.nextRandom);

            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            IBullet bullet = input.bullet;

            input.bullet.timeScale.CalcTime(input.now, speedScaleType, ref ctx.prevTime, ref ctx.passTime);

            // Angle and radius both grow linearly with total scaled time. A positive moveSpeed
            // widens the spiral and a negative one tightens it.
            float angle = ctx.angle + ctx.rotSpeed *(float)ctx.passTime;

            Vector3 center = this.central == BulletLookAtHost.Bullet ? ctx.center : ctx.follow.position;

            float length = ctx.length + ctx.moveSpeed*(float)ctx.passTime;

            Vector3 rotate = VectorMath.Rotate(Vector3.forward, angle)*length + center;
            // The vertical position is reset to the centre height plus the starting offset, so the
            // bullet does not drift vertically while circling.
            rotate.y = center.y + ctx.offsetY;

            // The bullet faces from its old position toward the new one, with the euler offset
            // applied, before it is moved.
            UpdateRotate(rotate - bullet.position, bullet, euler);

            bullet.MoveTo(rotate);

            // Unlike the other actions here, this check uses >=, so a drawn duration of zero
            // completes on the first update after one move.
            if (ctx.passTime >= ctx.duration)
            {
                ctx.status = CompStatus.COMPLETE;
            }

            return ctx.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : BehaviorStatus.Success;
        }
    }
}
