/*
 * Compares the time since the previous fire with value using the method comparison, once at start.
 * Example: now 10.0 and prevFireTime 8.5 give 1.5, which passes when method selects a greater-than
 * test against 1. OnUpdate replays the result as Success or Failure.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.enumeration;
using pure.utils.mathTools;
 

namespace game.ai.firefx.condition
{
    /// <summary>
    /// 比较距离上次发射的时间
    /// </summary>
    [FireFxReg("距离上次发射时间")]
    public sealed class FireFxCon_TimeToPrevFireTime : core.FirefxAction
    {
        public ValueCompareType method;
        public float            value;
        protected override void OnStart(input.FireFxInput input, input.FireFxOutput output) {

            var diff       = input.now - input.prevFireTime;
            var is_pass    = diff.Compare(value, method);
            var ctx        = GetContext<DefaultContext>(input);
            ctx.status = is_pass ? CompStatus.COMPLETE : CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(input.FireFxInput input, input.FireFxOutput output) {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success :
                       BehaviorStatus.Failure;
        }
    }
}
