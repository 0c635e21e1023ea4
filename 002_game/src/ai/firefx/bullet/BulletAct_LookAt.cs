/*
 * Keeps a bullet turned toward its target for a time-scaled duration, optionally moving it around
 * the host. OnStart captures the host position once and sets the orientation mode. Each update
 * aims the bullet while the target is active and a host exists. It aims either around that stored
 * host point or around the bullet itself, depending on hostType. The elapsed time advances
 * regardless, and the node succeeds once it exceeds duration.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;
using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using pure.utils.timeScale;

namespace game.ai.firefx.bullet
{
    public sealed class BulletAct_LookAt: BulletAction
    {
        public float              duration;

        public TimeScaleType      durationScaleType;

        public OrientMode         orientMode;

        public BulletDirMode      dirMode;

        /// <summary>
        /// Selects the pivot: Host aims from the host position captured at start, and any other
        /// value aims from the bullet's own position.
        /// </summary>
        public BulletLookAtHost   hostType;

        /// <summary>
        /// When true, host mode also moves the bullet so it stays at its current distance from the
        /// stored host point but along the new direction.
        /// </summary>
        public bool               updatePosition;

        private class Context: BTContext
        {
            internal double  prevTime;
            internal double  passTime;

            internal Vector3 hostPosition;

            protected override void Clean()
            {
                base.Clean();
                prevTime      = 0;
                passTime      = 0;
                hostPosition  = Vector3.zero;
            }
        }

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            //pos
            if (input.host != null) ctx.hostPosition = input.host.position;

            input.bullet.orientMode = orientMode;

            ctx.status   = CompStatus.RUNING;
            ctx.prevTime = input.now;
            ctx.passTime = 0;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            if (ctx.status == CompStatus.RUNING)
            {
                IBullet bullet = input.bullet;

                // Aiming is skipped while there is no target, the target is inactive, or the host
                // is gone, but the time check below still runs, so the node can finish without
                // ever aiming.
                if (bullet.target != null && bullet.target.active && input.host != null)
                {
                    if (hostType == BulletLookAtHost.Host)
                        update_arround_host(bullet, ctx);
                    else
                        update_arround_bullet(bullet);
                }

                bullet.timeScale.CalcTime(input.now, durationScaleType, ref ctx.prevTime, ref ctx.passTime);

                if (ctx.passTime > duration)
                {
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            return ctx.status == CompStatus.RUNING
                ? BehaviorStatus.Running
                : BehaviorStatus.Success;
        }

        private void update_arround_host(IBullet bullet, Context ctx)
        {
            Vector3 hostPos = ctx.hostPosition;
            Vector3 targetPos = bullet.target.position;


            // Any dirMode other than HostToTarget, including LauncherDir, aims from the target
            // back toward the host point in this branch.
            Vector3 dir = dirMode == BulletDirMode.HostToTarget ? (targetPos - hostPos) : (hostPos - targetPos);

            UpdateRotate(dir, bullet);

            if (updatePosition)
            {
                Vector3 pos = hostPos;

                Vector3 offset = bullet.position - pos;

                // The bullet is repositioned along the direction at its current radius. Host at
                // origin, bullet at (0,0,2), target at (3,0,4): dir normalizes to (0.6,0,0.8), the
                // radius is 2, and the bullet moves to (1.2,0,1.6).
                dir = dir.normalized * offset.magnitude;

                bullet.MoveTo(pos + dir);
            }
        }

        private void update_arround_bullet(IBullet bullet)
        {
            Vector3 source = bullet.position;

            Vector3 target = bullet.target.position;

            switch (dirMode)
            {
                case BulletDirMode.HostToTarget:
                    UpdateRotate(target - source, bullet);
                    break;
                case BulletDirMode.TargetToHost:
                    UpdateRotate((source - target), bullet);
                    break;
                // LauncherDir leaves the bullet's rotation unchanged in bullet mode.
                case BulletDirMode.LauncherDir:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
