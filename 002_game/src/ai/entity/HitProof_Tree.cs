/*
 * Reacts to a hit by running a firefx tree. Before a hit from an attacker in sight, it attaches an
 * OnHitRunner to its owner carrying a copy of the hit context. Unlike the protect and rebound
 * proofs it does not remove its owner, so the hit still goes through.
 */
namespace game.ai.entity
{
    using firefx.core;
    using firefx.input;
    using firefx.interfaces;
    using machine.vo;
    using mono.range;
    using pure.stateMachine.interfaces;

    public class HitProof_Tree : HitProof
    {
        private readonly FirefxAction _node;
        private readonly FireFxInput  _input;
        private readonly FireFxOutput _output;

        public HitProof_Tree(
                IFireFxControl ctrl,
                SightData      sight,
                FirefxAction   fx,
                FireFxInput    input,
                FireFxOutput   output) : base(ctrl, sight)
        {
            this._node = fx;
            this._input = input;
            this._output = output;
        }

        public override void OnHit(HitPhase phase, ref HitContext ctx)
        {
            if (phase != HitPhase.OnBeforeHit) return;

            if (!this.in_sight(ctx.attacker)) return;
            
            this.hitCount++;

            var runner = new OnHitRunner(this._node)
                         .SetInput(this._input, this._output)
                         .SetAttacher(this.self, ctx) ;

            // The runner is attached to the proof's owner, not the attacker.
            this.self.Attach(runner);
        }
    }
}
