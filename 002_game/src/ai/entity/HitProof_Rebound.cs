/*
 * Reflects hits back at the attacker. Before a hit from an attacker in sight, the proof removes
 * its owner from the hit. It fires only if no rebound proof has claimed the context yet or this
 * one was created on an earlier frame. Firing builds a reversed HitInfo, attaches a HitRunner to
 * the attacker and raises the OnRebound buff phase.
 */
namespace game.ai.entity
{
    using firefx.action.defense;
    using firefx.input;
    using lua;
    using machine.vo;

    public class HitProof_Rebound: HitProof
    {
        private readonly FireFxAct_HitRebound _node;
        private readonly FireFxInput          _input;
        private readonly FireFxOutput         _output;
        private readonly IAttackSource        _source;

        public HitProof_Rebound(
                FireFxInput             i,
                FireFxOutput            o,
                FireFxAct_HitRebound    n
                ) : base(i.ctrl, n.sight)
        {
            this._source = i.fxSource;
            this._input  = i;
            this._output = o;
            this._node   = n;
        }

        public override void OnHit(HitPhase phase, ref HitContext ctx)
        {
            if (phase != HitPhase.OnBeforeHit) return;
            if (!this.in_sight(ctx.attacker)) return;

            // Keeps the earliest-created proof as the one that fires; a later one still removes
            // the owner but does not rebound again.
            if (ctx.rebound == null || this.frame < ctx.rebound.frame)
            {
                ctx.rebound = this;
                this.call(ctx);
            }

            ctx.Remove(this.self);
        }

        private void call(HitContext ctx)
        {
            this.hitCount++;
            var attacker = ctx.attacker;
            if(attacker == null) return;

            // A fresh clone carries the reversed hit, so the stored output keeps no hitInfo.
            var output = this._output.Clone();

            // Roles swap: the proof's owner becomes the attacker and the original attacker becomes
            // the one hit.
            output.hitInfo = new HitInfo()
                             .SetStun(this._node.stun, this._node.stun)
                             .SetAttacker(this.self)
                             .SetSelf(attacker)
                             .SetSource(HitSource.Rebound);

            // SetTarget attaches the runner to the original attacker. The Rebound source on the
            // HitInfo makes fire_hit add the hit even when it is not critical.
            new HitRunner(this._node)
            .SetTarget(this.self, attacker)
            .SetStun(this._node.stun, this._node.stun)
            .SetForceFight(false)
            .SetInput(this._input, output)
            .OnHit();

            BridgeSkillUtils.CallBuff(this.self.id, attacker.id, firefx.enums.BuffPhase.OnRebound, this._source);
        }
    }
}
