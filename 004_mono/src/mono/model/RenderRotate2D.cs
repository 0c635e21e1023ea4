/*
 * Turns an entity's orientation into a discrete direction index for its animator. When an entity
 * wakes, one aux_rotate helper is attached with the parameter hash, sector count and offset. Each
 * Tick buckets the orientation into maxDir equal sectors, shifts by offset, wraps the result into
 * 0 to maxDir minus 1 and writes it as an int parameter.
 */
using game.ai.entity;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.animation;
using UnityEngine;

namespace mono.model
{
    public class RenderRotate2D : MonoBehaviour, IEntityWatcher
    {
        /// <summary>
        /// Number of sectors added to the computed direction before wrapping; it may be negative.
        /// </summary>
        public int offset;
        public string parameter = "displayDir";
        public int maxDir = 8;

        void IEntityWatcher.OnEntityAwake(IModelEntity entity)
        {
            IComplexEntity complex = entity;
            // An entity that already carries an aux_rotate is left alone, so repeated awakes keep
            // a single helper.
            if (complex.GetAttach<aux_rotate>() == null)
            {
                complex.Attach<aux_rotate>(new aux_rotate(AnimatorType.GetHash(parameter), maxDir, offset));
            }
        }

        private class aux_rotate : IAuxInternalTick, IAuxiliary, ITicker
        {
            private readonly int _pname;
            private readonly int _max;
            private IModelEntity _entity;
            private readonly int _offset;

            public aux_rotate(int pname, int maxdir, int offset)
            {
                _pname = pname;
                _max = maxdir;
                _offset = offset;
            }

            public void SetEntity(IEntity entity)
            {
                // Tick relies on this having stored an IModelEntity.
                _entity = entity as IModelEntity;
            }

            public void Enter()
            {
            }

            public void Exit()
            {
            }

            public void Tick(double now)
            {
                float step = 360f / _max;
                float halfStep = step * 0.5f;
                // The half-step shift centres sector 0 on angle zero. With step 45, orientation 10
                // gives 32.5/45, so 0; orientation 30 gives 52.5/45, so 1.
                int dir = (int)(Mathf.Repeat(_entity.orientation + halfStep, 360f) / step) + _offset;
                // Wraps after the offset. With 8 directions, sector 7 plus offset 2 gives 9,
                // stored as 1. Offset -1 on sector 0 gives 7.
                dir = (int)Mathf.Repeat(dir, _max);
                AnimatorSetJob job = default(AnimatorSetJob);
                // The cast throws if the entity is not IAnimable.
                job.SetInt((IAnimable)_entity, _pname, dir);
            }
        }
    }
}
