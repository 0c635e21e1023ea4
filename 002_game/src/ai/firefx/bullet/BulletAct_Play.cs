/*
 * Starts a bullet playing, facing a direction chosen by dirMode, and holds the node for a
 * time-scaled duration. OnStart picks the facing from the launcher's rotation or from the
 * bullet-to-destination line and records the time scale on the input. It then marks the bullet as
 * playing. Each running update either flags the bullet for disposal when its controller has gone,
 * or advances time until the duration is up.
 */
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
    public sealed class BulletAct_Play: BulletAction
    {
        public float              duration;

        public TimeScaleType      timeScaleType;

        public OrientMode         orientMode;

        public BulletDirMode      dirMode;

        /// <summary>
        /// When set, a disposed controller causes the bullet to be flagged for disposal unless the
        /// controller reports the bullet as unlocked.
        /// </summary>
        public bool               disposeWithRunner;

        private class Context: BTContext
        {
            internal double prevTime;
            internal double passTime;

            protected override void Clean()
            {
                base.Clean();
                prevTime = 0;
                passTime = 0;
            }
        }

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            IBullet bullet = input.bullet;

            IBulletLauncher launcher = input.launcher;

            Vector3 source = bullet.position;
            //不一定是目标的周围
            Vector3 target = bullet.destinty;

            bullet.orientMode = orientMode;

            Vector3 dir = Vector3.forward;

            switch (dirMode)
            {
                case BulletDirMode.LauncherDir:
                    // Vector3.forward rotated by the launcher's rotation gives the launcher's
                    // facing, ignoring the destination.
                    dir = launcher.rotate * dir;
                    break;
                case BulletDirMode.HostToTarget:
                    dir = target - source;
                    break;
                case BulletDirMode.TargetToHost:
                    dir = source - target;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            UpdateRotate(dir, bullet);

            // The chosen time scale is stored on the input so that code reading
            // input.timeScaleType after this action uses the same scale.
            input.timeScaleType = timeScaleType;

            bullet.playing = true;

            // Only an exact zero duration completes at start; any other value, even a tiny one,
            // waits at least one update for TimeUp.
            if (duration.Equals(0))
            {
                ctx.status = CompStatus.COMPLETE;
            }
            else
            {
                ctx.prevTime = input.now;
                ctx.passTime = 0;
                ctx.status = CompStatus.RUNING;
            }
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            Context ctx = GetContext<Context>(input);

            if (ctx.status == CompStatus.RUNING)
            {
                // The dispose branch takes priority, so on ticks where it fires the time is not
                // advanced and the node stays Running.
                if (disposeWithRunner && input.ctrl.isDisposed && !input.ctrl.bulletUnlocked)
                {
                    //触发销毁
                    input.bullet.MarkWillDispose();
                }
                //在duration时间到后才能去除
                else if (input.TimeUp(timeScaleType, duration, ref ctx.prevTime, ref ctx.passTime))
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
