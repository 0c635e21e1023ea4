/*
 * Base class for effects that react when the owning entity is hit. Each instance stores its owner,
 * the owner's frame at creation and a sight area. in_sight checks an attacker against that area.
 * Subclasses override OnHit for the phases they care about. Exit runs the subclass cleanup, then
 * removes the proof from the owner's collection. temp defaults to true, so ClearTemp exits it
 * unless a subclass overrides it.
 */
namespace game.ai.entity
{
    using mono.range;
    using pure.stateMachine.interfaces;

    using lua;

    public abstract class HitProof : IHitProof
    {
        public readonly long frame;
        public          int  hitCount;

        protected           SightData sight { get; }
        public              IModelEntity     self  { get; }

        protected HitProof(firefx.interfaces.IFireFxControl ctrl, SightData sightData)
        {
            this.sight = sightData;
            this.self = ctrl.host;
            // The creation frame lets rebound proofs find out which proof was made first.
            this.frame = this.self.time.frame;
        }


        /// <summary>
        /// Uses a default SightData.
        /// </summary>
        protected HitProof(IModelEntity host) : this(host, default) {}

        protected HitProof(IModelEntity host, SightData sightData)
        {
            this.frame = host.time.frame;
            this.sight = sightData;
            this.self = host;
        }


        public virtual void OnHit(HitPhase phase, ref HitContext ctx) { }

        public virtual bool temp => true;

        protected bool in_sight(IModelEntity attacker)
        {
            // A null attacker counts as not in sight.
            return attacker != null && this.sight.InSight(this.self, attacker, SightWork.CanSee);
        }

        protected virtual void on_exit() {}

        public void Exit()
        {
            this.on_exit();
            // on_exit runs before removal, so cleanup still sees the proof registered.
            this.self.hitProofCollection.Remove(this);
        }
    }
}
