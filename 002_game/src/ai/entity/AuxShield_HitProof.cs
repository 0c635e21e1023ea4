/*
 * Lets a light shield absorb one hit for its host. On enter, the shield registers itself in the
 * host's hit-proof collection. During the search phase of a hit, if the search area touches the
 * shield's shape, the shield is broken, the host is removed from the hit context and the shield
 * ends itself.
 */
using game.mono.data;
using pure.entity.interfaces;
using pure.physic;
using pure.stateMachine.interfaces;
using pure.entity;
using pure.ticker;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.entity
{
    public class AuxShield_HitProof : AuxShieldBase, IHitProof
    {
        /// <summary>
        /// Guards on_exit so that the shield is removed from the host's collection only once.
        /// </summary>
        bool _exit;
        public IModelEntity self { get; private set; }

        void mark_end()
        {
            shield.mode = ActionMode.Dead;
            shield.Detach(this);
        }

        protected override void on_tick(double now)
        {
            var x = shield.host;
            // The shield ends as soon as its host is gone, dead or disposed, so it never outlives
            // what it protects.
            if (x == null || x.mode == ActionMode.Dead || x.isDisposed)
            {
                mark_end();
            }
        }

        protected override void on_enter()
        {
            self = shield.host;
            shield.host.hitProofCollection.Add(this);
        }

        protected override void on_exit()
        {
            if (_exit) return;
            _exit = true;
            self.hitProofCollection.Remove(this);
        }

        void IHitProof.OnHit(HitPhase phase, ref HitContext ctx)
        {
            if (phase != HitPhase.OnSearch) return;

            // A shield that has already taken a hit ends instead of absorbing another one.
            if (shield.hit >= 1)
            {
                mark_end();
            }
            else
            {
                var sp = shield.GetShape();

                if (!ctx.searchArea.Hit(sp))
                {
                    return;
                }

                shield.hit++;
                shield.SetBroken(ctx.attacker ,ctx.input.fxSource);

                ctx.Remove(self);
                mark_end();
            }
        }

        public bool temp
        {
            get { return false; }
        }
    }
}
