/*
 * Condition leaf that takes a hit count from the output's damage calculation, either the total
 * count or the plain hit count depending on mode, and compares it with value. The verdict is fixed
 * in OnStart and replayed by OnUpdate.
 */
using pure.behavior;
using pure.utils.enumeration;
using pure.utils.mathTools;
using game.ai.firefx.input;
using core = game.ai.firefx.core;
using game.ai.machine.vo;

namespace game.ai.firefx.condition
{
    public sealed class FireFxCon_CheckHitQty : core.FirefxAction
    {
        public int value;
        public ValueCompareType compare;
        public HitCountMode mode;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            DamageCalc damageCalc = output.damageCalc;
            // Any mode other than Total falls through to hitQty.
            int count = mode == HitCountMode.Total ? damageCalc.totalHitQty : damageCalc.hitQty;
            GetContext(input).status = count.Compare(value, compare) ? pure.database.structure.tree.CompStatus.COMPLETE : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext(input).status == pure.database.structure.tree.CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
