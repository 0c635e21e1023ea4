/*
 * Condition leaf that compares the input's hit index with a configured value using the chosen
 * comparison type. It decides once in OnStart and returns that stored verdict on every OnUpdate.
 */
using pure.behavior;
using pure.utils.enumeration;
using pure.utils.mathTools;
using game.ai.firefx.input;
using core = game.ai.firefx.core;

namespace game.ai.firefx.condition
{
    public sealed class FireFxCon_CheckHitIndex : core.FirefxAction
    {
        public int value;
        public ValueCompareType compare;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            // input.hitIndex is the receiver of Compare and value is its argument.
            GetContext(input).status = input.hitIndex.Compare(value, compare) ? pure.database.structure.tree.CompStatus.COMPLETE : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext(input).status == pure.database.structure.tree.CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
