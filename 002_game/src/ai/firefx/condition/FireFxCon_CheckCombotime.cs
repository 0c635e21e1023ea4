/*
 * Combo cooldown gate. OnStart looks up the last recorded time for key in the host's attack
 * collection and passes only when there is none or more than duration has passed, stamping the
 * current time when it passes. OnUpdate returns the stored verdict.
 */
using pure.behavior;
using game.ai.firefx.input;
using core = game.ai.firefx.core;
using game.ai.entity;

namespace game.ai.firefx.condition
{
    public sealed class FireFxCon_CheckComboTime : core.FirefxAction
    {
        public int key;
        public float duration;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext(input);
            var combinator = input.host.attackCollection;
            var now = input.now;
            double t;
            // Strictly greater: with duration 0.5, a stamp at 10.0 and now 10.4 the gap is 0.4, so
            // the node fails and the old stamp is kept.
            if (!combinator.TryGetComboTime(key, out t) || now - t > duration)
            {
                combinator.SetComboTime(key, now);
                ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
            else
            {
                ctx.status = pure.database.structure.tree.CompStatus.FAILURE;
            }
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return GetContext(input).status == pure.database.structure.tree.CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
