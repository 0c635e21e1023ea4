/*
 * Condition leaf that compares how long a key slot has been held, read from the input's key-hold
 * table, with the configured duration. The result is fixed in OnStart and replayed by OnUpdate.
 */
using pure.behavior;
using pure.utils.enumeration;
using pure.utils.mathTools;
using game.ai.firefx.input;
using core = game.ai.firefx.core;

namespace game.ai.firefx.condition
{
    public sealed class FireFxCon_HoldKeyTime : core.FirefxAction
    {
        public int slot;
        public ValueCompareType compare;
        public float duration;
        
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext(input);
            float holdTime;
            if (!input.keyholds.TryGet(slot, out holdTime))
            {
                // A slot with no entry is compared as a hold time of 0 instead of failing
                // outright.
                holdTime = 0;
            }

            var ok = holdTime.Compare(duration, compare);
            ctx.status = ok ? pure.database.structure.tree.CompStatus.COMPLETE : pure.database.structure.tree.CompStatus.FAILURE;
        }
        
        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext(input).status == pure.database.structure.tree.CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
