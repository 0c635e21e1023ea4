/*
 * Turns the host by a random angle between angles.x and angles.y. With a near-zero duration the
 * turn is applied at once. Otherwise OnStart starts a float tween from the current orientation to
 * the turned one, and each OnUpdate advances it by the scaled delta that CalcTime measures and
 * writes the value to the host. The step ends when the accumulated scaled time reaches duration,
 * snapping to the end value, or when the tween stops by itself.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 旋转方向
    /// </summary>
    public sealed class FireFxAct_TurnOrient: FirefxAction
    {
        private class Context : BTContext
        {
            internal double prevTime;
            internal double passTime;
            /// <summary>
            /// Resets the tween so a reused context does not carry an old run; OnStart sets fresh
            /// values before playing.
            /// </summary>
            internal void Clear()
            {
                tween.Reset();
            }
            internal readonly TweenStruct<float> tween = new TweenStruct<float>();
            
            protected override void Clean()
            {
                base.Clean();
                Clear();
            }
        }
        
        public float duration;
        public TimeScaleType durationScaleType;
        public EaseType ease;
        public Vector2 angles;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            var host = input.host;
            // The angle is relative: angles (-30, 30) with a random of 0.75 adds 15 to the current
            // orientation.
            var orient = Mathf.Lerp(angles.x, angles.y, host.nextRandom);
            if (duration <= FireFxInput.EPSILON)
            {
                host.orientation += orient;
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            ctx.tween.SetStartValue(host.orientation).SetEndValue(host.orientation + orient)
                .SetDuration(duration).SetEaseType(ease).Play(input.now);
            ctx.passTime = 0;
            ctx.prevTime = input.now;
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // Advances prevTime and passTime in the durationScaleType clock and yields the
                // delta that drives the tween.
                input.GetTimeScale().CalcTime(input.now, durationScaleType, ref ctx.prevTime, ref ctx.passTime, out var delta);
                if (ctx.passTime >= duration)
                {
                    // Snaps to the end value, so reaching duration always leaves the full turn
                    // applied.
                    input.host.orientation = ctx.tween.endValue;
                    ctx.Clear();
                    ctx.status = CompStatus.COMPLETE;
                }
                else
                {
                    input.host.orientation = ctx.tween.Forward(delta);
                    if (ctx.tween.state == TweenState.STOPPED)
                    {
                        ctx.Clear();
                        ctx.status = CompStatus.COMPLETE;
                    }
                }
            }
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}
