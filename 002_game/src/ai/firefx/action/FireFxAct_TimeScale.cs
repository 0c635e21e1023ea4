/*
 * Pushes or pops a time scale on the input in OnStart. A scale of 1 pops; any other value pushes
 * TimeScaleData with that scale on scaleType and a due time of now + duration. Without a host the
 * step fails, and OnUpdate reports Failure for any status other than COMPLETE.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.action
{
    public sealed class FireFxAct_TimeScale: FirefxAction
    {
        public TimeScaleType scaleType;
        public float scale;
        public float duration;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            if (input.host != null)
            {
                // The comparison uses a 0.00001 tolerance, so a value such as 0.999999 counts as 1
                // and pops instead of pushing.
                if (Mathf.Abs(scale - 1) < 0.00001f)
                    input.PopTimeScale();
                else
                {
                    // Example: scale 0.5 with duration 0.2 at now 3 pushes a half-speed entry due
                    // at 3.2.
                    var data = new TimeScaleData
                    {
                        scale = TimeScale.one.SetScale(scaleType, scale),
                        duetime = duration + input.now
                    };
                    input.AddTimeScale(data);
                }
                ctx.status = CompStatus.COMPLETE;
            }
            else
            {
                ctx.status = CompStatus.FAILURE;
            }
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
