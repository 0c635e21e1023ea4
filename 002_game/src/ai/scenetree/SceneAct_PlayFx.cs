/*
 * Plays an effect tree asset around the host a set number of times, with a delay before each play.
 * OnStart looks up the asset and records the host's orientation. OnUpdate then moves the context
 * between WAIT, where it waits for fireTime, and RUNING, where it ticks a FxFireRunner until that
 * runner is done. After each play, move_next either schedules another wait or ends the node.
 * play_fx turns the host to a random angle and aims the runner at output.fxTarget when another act
 * has set one, and otherwise at a point a random distance ahead.
 */
using game.ai.firefx.core;
using game.ai.runner;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using UnityEngine;


namespace game.ai.scenetree
{
    public sealed class SceneAct_PlayFx : SceneActBase
    {
        public string fx;

        /// <summary>
        /// Delay, in the same units as input.now, before every play, including the first.
        /// </summary>
        public float interval;
        public Vector2 distanceRange;
        public Vector2 orientRange;
        public bool isOrientOffset;

        /// <summary>
        /// Number of plays, where -1 repeats without end. The counter is checked only after a play,
        /// so 0 and 1 both give a single play, and 3 gives plays 1, 2 and 3 before 3 &lt; 3 ends
        /// the node.
        /// </summary>
        public int loops;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (input.mode == ProcessMode.Quick)
            {
                //状态机流程不支持此组件
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            if (pure.assetdb.TreeFileUtils.TryGet(fx, out ctx.asset))
            {
                ctx.currentLoop = 0;
                ctx.fireTime = input.now + interval;

                // The starting orientation is kept so that, with isOrientOffset, each random angle
                // is added to this base. Otherwise it would be added to the angle the previous
                // play left on the host.
                ctx.orient = input.host.orientation;

                ctx.status = CompStatus.WAIT;
            }
            else
            {
                // A failed lookup logs an error and marks the node complete, so the first OnUpdate
                // returns Success.
                GlobalLogger.Error($"fx {fx} is not a FxTree ");
                ctx.status = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);

            // If the mode turns Quick while a runner is still playing, the runner is disposed and
            // the node ends, so no effect keeps running.
            if (ctx.status == CompStatus.RUNING && input.mode == ProcessMode.Quick)
            {
                ctx.Clear();
                ctx.status = CompStatus.COMPLETE;
                return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
            }

            switch (ctx.status)
            {
                case CompStatus.WAIT:
                    {

                        // The comparison is strict, so with interval 0 the first play happens on
                        // the first update whose now is later than the start time.
                        if (input.now > ctx.fireTime)
                        {
                            play_fx(input, output, ctx);
                        }
                        break;
                    }
                case CompStatus.RUNING:
                    {
                        ctx.runner.Tick(input.now);
                        if (ctx.runner.Done)
                        {
                            move_next(ctx, input.now);
                        }
                        break;
                    }
            }
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
        private void play_fx(SceneInput input, SceneOutput output, Context ctx)
        {
            var host = input.host;
            // Each Lerp draws its own host.nextRandom, so distance and angle are picked
            // independently. Mathf.Lerp clamps the draw to 0..1; for example, distanceRange (2, 6)
            // with a draw of 0.5 gives 4.
            var distance = Mathf.Lerp(distanceRange.x, distanceRange.y, host.nextRandom);
            var orient = Mathf.Lerp(orientRange.x, orientRange.y, host.nextRandom);
            if (isOrientOffset)
            {
                orient += ctx.orient;
            }

            input.host.orientation = orient;


            var runner = new FxFireRunner(input.host, ctx.asset);

            if (output.fxTarget != null)
            {
                runner.targetPos = output.fxTarget.position;
                runner.presetTarget = output.fxTarget;
            }
            else
            {
                // The point is world forward rotated by orient around Y and scaled by distance.
                // For example, orient 90 and distance 4 give (4, 0, 0). No host position is added
                // here.
                runner.targetPos = Quaternion.Euler(new Vector3(0, orient, 0)) * Vector3.forward * distance;
            }

            ctx.runner = runner;
            ctx.status = CompStatus.RUNING;
        }

        void move_next(Context ctx, double now)
        {
            // The finished runner is disposed before the next wait, so a context holds at most one
            // runner.
            ctx.Clear();
            if (++ctx.currentLoop < loops || loops == -1)
            {
                ctx.fireTime = now + interval;
                ctx.status = CompStatus.WAIT;
            }
            else
            {
                ctx.status = CompStatus.COMPLETE;
            }

        }


        /// <summary>
        /// Runtime state of one run: the live runner, the resolved asset, the play counter, the
        /// next fire time and the base orientation.
        /// </summary>
        class Context : BTContext
        {
            internal FxFireRunner runner = null;
            internal FireFxRoot asset = null;

            internal int currentLoop = 0;
            internal double fireTime = 0;

            internal float orient = 0;

            internal void Clear()
            {
                if (runner != null)
                {
                    runner.Dispose();
                    runner = null;
                }
            }

            /// <summary>
            /// Disposes any live runner, then drops the asset and zeroes the counter, fire time and
            /// orientation.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                Clear();

                asset = null;
                currentLoop = 0;
                fireTime = 0;
                orient = 0;
            }
        }
    }



}
