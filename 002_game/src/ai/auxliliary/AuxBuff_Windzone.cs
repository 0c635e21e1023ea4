/*
 * Registers a wind vector in the global WindCollection for the lifetime of a timed buff.
 */
using game.ai.entity;
using game.ai.personality.message;
using UnityEngine;
using game.manager;

namespace game.ai.auxliliary
{
    public sealed class AuxBuff_Windzone : TimeoutAuxiliary, IAuxBuff,IWindUnit
    {
        public long buffId { get; private set; }

        public Vector2 wind { get; private set; }

        public AuxBuff_Windzone(long id,double due,Vector2 dir,float force)
        :base(due)
        {
            buffId = id;
            // The direction sets only the heading: dir (3, 4) with force 2 gives wind (1.2, 1.6).
            wind = dir.normalized * force;
        }

        protected override void OnEnter()
        {
            WindCollection.Add(this);
        }

        protected override void OnExit()
        {
            WindCollection.Remove(this);
        }
    }
}
