/*
 * Blocks incoming hits: before a hit, an enemy attacker inside the sight area is counted and the
 * owner is removed from the hit.
 */
namespace game.ai.entity
{
    using firefx.interfaces;
    using mono.range;

    public class HitProof_Protect : HitProof
    {
        public HitProof_Protect(IFireFxControl ctrl, SightData sightData) : base(ctrl, sightData) {}

        public override void OnHit(HitPhase phase, ref HitContext ctx)
        {
            if (phase != HitPhase.OnBeforeHit) return;
            // Attackers without the Enemy relation bit pass through.
            if ((ctx.relation & Relation.Enemy) == 0) return;
            if (this.in_sight(ctx.attacker))
            {
                this.hitCount++;
                ctx.Remove(this.self);
            }
        }
    }
}
