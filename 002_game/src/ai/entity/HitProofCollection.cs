/*
 * Holds the hit proofs that belong to one entity. Add refuses proofs owned by another entity.
 * OnHit first drops null entries, then lets each proof act in order, stopping as soon as one marks
 * the context removed. ClearTemp exits every temp proof while walking a copy of the list, because
 * each Exit removes itself from the live list. Dispose and the finalizer call an empty method.
 */
namespace game.ai.entity
{
    using System.Collections.Generic;
    using pure.database.structure;
    using pure.stateMachine.interfaces;
    using pure.utils.memory;

    public class HitProofCollection : System.IDisposable
    {
        public IModelEntity entity { get; private set; }

        public HitProofCollection Set(IModelEntity value)
        {
            this.entity = value;
            return this;
        }


        public HitProofCollection Add(IHitProof hit)
        {
            if (hit == null) return this;

            // A proof registered with the wrong entity throws instead of being kept.
            if (hit.self != this.entity)
            {
                throw new System.Exception("wrong hit proof vo");
            }

            this._list.Add(hit);

            return this;
        }

        public void Remove(IHitProof hit)
        {
            // Null proofs and proofs owned by another entity are ignored.
            if (hit == null || hit.self != this.entity) return;
            this._list.Remove(hit);
        }

        public void OnHit(HitPhase phase, ref HitContext ctx)
        {
            // Null entries are purged before the walk so no proof call hits null.
            ArrayUtils.RemoveOn(this._list, default(remove_struct));
            for (var i = 0; i < this._list.Count; i++)
            {
                this._list[i].OnHit(phase, ref ctx);
                // Stops at the first proof that removes the current target; later proofs never see
                // the hit.
                if (ctx.removed) return;
            }
        }


        public void ClearTemp()
        {
            if(this._list.Count == 0) return;

            ArrayUtils.RemoveOn(this._list, default(remove_struct));
            // The snapshot is needed because Exit removes items from _list, which would shift
            // indices during a direct walk.
            using (var cache = default(RecycleListVO<IHitProof>))
            {
                cache.list.AddRange(this._list);
                var list = cache.list;
                for (var i = 0; i < list.Count; i++)
                {
                    var p = list[i];
                    if (p.temp)
                    {
                        list[i].Exit();
                    }
                }
            }
        }

        private void do_dispose() { }


        ~HitProofCollection()
        {
            this.do_dispose();
        }


        public void Dispose()
        {
            this.do_dispose();
            System.GC.SuppressFinalize(this);
        }

        private readonly List<IHitProof> _list = new List<IHitProof>();

        /// <summary>
        /// Check used by ArrayUtils.RemoveOn; it selects null entries.
        /// </summary>
        private struct remove_struct: ArrayUtils.ICheck<IHitProof>
        {
            public bool Check(IHitProof v)
            {
                return v == null;
            }
        }
    }
}
