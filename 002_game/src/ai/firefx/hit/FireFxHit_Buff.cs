/*
 * Applies a temporary buff by entity id through BridgeSkillUtils.AddTempBuff and then completes.
 * The host receives it when target includes Self, and the current target receives it when the
 * host's relation to it overlaps target.
 */
namespace game.ai.firefx.hit
{
    using game.ai.entity;
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using game.ai.machine.vo;
    using game.lua;
    using pure.behavior;
    using pure.database.structure.tree;

    public sealed class FireFxHit_Buff : FirefxAction
    {
        public int buff;
        public Relation target;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            if ((target & Relation.Self) != 0)
            {
                BridgeSkillUtils.AddTempBuff(input.host.id, buff);
            }

            // The relation check runs even when the Self branch already applied the buff, so both
            // branches can fire in one start.
            Relation rel = input.host.GetRelationTo(input.currentTarget);
            if ((target & rel) != 0)
            {
                BridgeSkillUtils.AddTempBuff(input.currentTarget.id, buff);
            }

            DefaultContext _Context = GetContext<DefaultContext>(input);
            _Context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
