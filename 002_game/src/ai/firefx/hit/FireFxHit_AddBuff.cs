/*
 * Applies a configured buff when the action starts. It builds an FxBuffVO for each matching
 * recipient and passes it to BridgeSkillUtils.AddBuff, then marks its context COMPLETE, so
 * OnUpdate reports Success. The host receives the buff when target has the Self flag. The current
 * target receives it when it is non-null and its relation to the host overlaps target.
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
    using pure.stateMachine.interfaces;

    public class FireFxHit_AddBuff : FirefxAction
    {
        public int buff;
        /// <summary>
        /// Stays at -1 unless configured. The value goes into the buff record as is, like
        /// maxOverlay below.
        /// </summary>
        public float duration = -1;
        public int maxOverlay = -1;
        /// <summary>
        /// Bit flags. Each set flag is tested with &amp; against Self and against the host's
        /// relation to the current target.
        /// </summary>
        public Relation target;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            IModelEntity host = input.host;
            if ((this.target & Relation.Self) != 0)
            {
                var attachBuff = new FxBuffVO()
                {
                    hostId = host.id,
                    targetId = host.id,
                    buffId = buff,
                    duration = duration,
                    maxOverlay = maxOverlay,
                };
                BridgeSkillUtils.AddBuff(attachBuff);
            }
            IModelEntity target = input.currentTarget;
            if (target != null && (this.target & host.GetRelationTo(target)) != 0)
            {
                var attachBuff = new FxBuffVO()
                {
                    hostId = host.id,
                    targetId = target.id,
                    buffId = buff,
                    duration = duration,
                    maxOverlay = maxOverlay,
                };
                BridgeSkillUtils.AddBuff(attachBuff);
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
