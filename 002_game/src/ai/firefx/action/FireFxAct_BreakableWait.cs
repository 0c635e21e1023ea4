/*
 * Waits a random, time-scaled span as a behavior-tree action and flags the controller as breakable
 * while it waits. OnStart adds a random point inside durationRange to duration. OnUpdate then lets
 * the input's time scale advance the elapsed time until it passes that total. In Quick mode the
 * wait is skipped and completes at once.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 等待
    /// </summary>
    public sealed class FireFxAct_BreakableWait : FirefxAction
    {
        public float duration;
        public Vector2 durationRange;
        public TimeScaleType durationScaleType;

        private class Context : BTContext
        {
            internal double startTime;
            internal double passTime;
            internal double due;

            protected override void Clean()
            {
                base.Clean();
                startTime = 0;
                passTime = 0;
                due = 0;
            }
        }

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var context = GetContext<Context>(input);
            // 仅第一帧执行
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
                return;
            }

            // 可被中断的
            input.ctrl.breakale = true;
            // Example: duration 1 and durationRange (0.5, 1.5) with a draw of 0.5 give a due of
            // 2.0; Mathf.Lerp clamps the draw to 0..1.
            context.due = duration + Mathf.Lerp(durationRange.x, durationRange.y, input.host.nextRandom);
            // Only a total of exactly zero completes here; any other total starts the clock.
            if (context.due.Equals(0))
            {
                context.status = CompStatus.COMPLETE;
                return;
            }

            context.status = CompStatus.RUNING;
            context.startTime = input.now;
            context.passTime = 0;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var context = GetContext<Context>(input);
            var timescale = input.GetTimeScale();
            // CalcTime moves startTime and passTime forward by ref, using durationScaleType. The
            // strict greater-than means due must be passed, not just reached.
            timescale.CalcTime(input.now, durationScaleType, ref context.startTime, ref context.passTime);
            if (context.passTime > context.due)
            {
                context.status = CompStatus.COMPLETE;
            }
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
