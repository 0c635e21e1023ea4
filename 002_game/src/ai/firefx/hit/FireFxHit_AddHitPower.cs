/*
 * Adds power to output.hitPowerAdded on start and completes at once. Several such actions in one
 * run accumulate: two with power 5 add 10.
 */
namespace game.ai.firefx.hit
{
    using game.ai.entity;
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using pure.behavior;
    using pure.database.structure.tree;

    public class FireFxHit_AddHitPower : FirefxAction
    {
        public int power;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            DefaultContext _Context = GetContext<DefaultContext>(input);
            _Context.status = CompStatus.COMPLETE;

            // Added rather than assigned. FireFxOutput.CopyTo carries the running total into
            // clones.
            output.hitPowerAdded += power;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
