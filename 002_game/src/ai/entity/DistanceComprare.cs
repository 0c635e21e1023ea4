/*
 * Orders entities by squared distance to pos, nearest first.
 */
using game.manager;
using game.physic;
using pure.database.structure;

namespace game.ai.entity
{
    public class DistanceComprare : ArrayObjectComparer<IModelEntity>
    {
        public UnityEngine.Vector3 pos;

        protected override int CompareUnit(IModelEntity x, IModelEntity y)
        {
            // Never returns 0: equal distances give 1.
            return ((x.position - pos).sqrMagnitude < (y.position - pos).sqrMagnitude) ? -1 : 1;
        }
    }
}
