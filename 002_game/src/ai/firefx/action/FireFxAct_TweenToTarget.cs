using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.utils.timeScale;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 移动到目标位置
    /// </summary>
    public sealed class FireFxAct_TweenToTarget: FirefxAction
    {
        private class Context : BTContext
        {
            public Context()
            {
            }

            internal readonly TweenStruct<Vector3> tween = new TweenStruct<Vector3>();

            protected override void Clean()
            {
                base.Clean();
                tween.Reset();
            }
        }
        
        public TargetType target;
        
        public float duration;
        public Vector3 offset;

        /// <summary>
        /// Tweens the host from where it stands to the target's position plus offset over
        /// duration; with no such target the step ends at once.
        /// </summary>
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            var host = input.host;
            var tgt = host.targets.Get(target);
            if (tgt == null)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            ctx.tween.Reset();
            ctx.tween.SetStartValue(host.position).SetEndValue(tgt.position + offset)
                .SetDuration(duration).Play(input.now);
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                input.host.MoveTo(ctx.tween.Update(input.now));
                if (ctx.tween.state == TweenState.STOPPED) ctx.status = CompStatus.COMPLETE;
            }
            // RUNING marks the tween as still running; the step is over once it arrives.
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}
