/*
 * A damage shield. Enter registers the proof and turns on the shield flag. During OnDamage it sets
 * the shield field of the damage calculation for attackers in sight. on_exit turns the flag off
 * when the proof leaves the collection.
 */
namespace game.ai.entity
{
    using firefx.interfaces;
    using lua;
    using machine.vo;
    using mono.range;

    public class HitProof_Shield: HitProof
    {
        public HitProof_Shield(IFireFxControl ctrl, SightData sightData) : base(ctrl, sightData) {}

        public HitProof_Shield Enter()
        {
            this.self.hitProofCollection.Add(this);
            BridgeSkillUtils.SetShieldOn(this.self.id, true);
            return this;
        }

        public override void OnHit(HitPhase phase, ref HitContext ctx)
        {
            if (phase != HitPhase.OnDamage) return;
            if (!in_sight(ctx.attacker)) return;
            // The calculation is read, changed and assigned back, so the change is stored on
            // ctx.output.
            var calc     = ctx.output.damageCalc;
            calc.shield  = 1;
            ctx.output.damageCalc = calc;
            this.hitCount++;
        }

        protected override void on_exit()
        {
            BridgeSkillUtils.SetShieldOn(this.self.id, false);
        }
    }
}
