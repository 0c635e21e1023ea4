/*
 * Per-hit state passed by reference through the entity's hit proofs; a proof that cancels the hit
 * calls Remove, and HitProofCollection.OnHit stops at the first removal.
 */
namespace game.ai.entity
{
    using firefx.input;
    using pure.entity.interfaces;

    public struct HitContext
    {
        public Relation              relation;
        public FireFxInput           input;
        public FireFxOutput          output;
        public IModelEntity          attacker;
        /// <summary>
        /// Holds the rebound proof that has claimed this hit, so HitProof_Rebound can compare
        /// creation frames and fire only the earliest.
        /// </summary>
        public HitProof_Rebound      rebound;
        public IModelEntity          current;
        public HitSearchArea         searchArea;
        public bool removed;

        public void Remove(IModelEntity target)
        {
            // Only a call naming the entity being hit sets the flag; any other target is ignored.
            if (target != this.current) return;

            this.removed = true;
        }
    }
}
