/*
 * Pins an entity to a Transform while attached. Enter saves the entity's physics status, sets it
 * to 0, and snaps the entity at once with an immediate tick. Each tick then copies position, full
 * rotation and/or Y heading from the target, as selected by the TransformAdhesion flags. When the
 * target is gone the auxiliary detaches itself, and Exit restores the saved status.
 */
using game.ai.entity;
using game.ai.scenetree;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.physic;
using pure.ticker;
using UnityEngine;

namespace game.ai.auxliliary
{
    public class Aux_PinBone : IAuxInternalTick
    {
        public Aux_PinBone(Transform target, TransformAdhesion attachMode)
        {
            this._target = target;
            this._mode = attachMode;
        }

        private IModelEntity _entity;

        private readonly TransformAdhesion _mode;

        private Transform _target;

        void IAuxiliary.SetEntity(IEntity entity)
        {
            this._entity = entity as IModelEntity;
        }

        void IAuxiliary.Enter()
        {
            // The status must be cached before it is zeroed, or Exit would restore 0 instead of
            // the entity's previous status.
            _cache = _entity.physicStatus;
            _entity.physicStatus = (PhysicStatus)0;
            if (_target)
            {
                ((ITicker) this).Tick(_entity.time.time);
            }
            else
            {
                _entity.Detach<Aux_PinBone>(this);
            }
        }

        void ITicker.Tick(double now)
        {
            if (!_target)
            {
                _entity.Detach<Aux_PinBone>(this);
                return;
            }

            // The flags are tested independently. With both Rotate and RotateY set, the full
            // rotation is applied first and the Y orientation is written after it.
            if ((_mode & TransformAdhesion.Position) != 0)
            {
                _entity.MoveTo(_target.position);
            }

            if ((_mode & TransformAdhesion.Rotate) != 0)
            {
                _entity.rotate = _target.rotation;
            }

            if ((_mode & TransformAdhesion.RotateY) != 0)
            {
                _entity.orientation = _target.rotation.eulerAngles.y;
            }
        }

        private PhysicStatus _cache;

        void IAuxiliary.Exit()
        {
            // Clearing the entity afterwards means a second Exit does not restore the status
            // again.
            if (_entity != null)
            {
                _entity.physicStatus = _cache;
                _entity = null;
            }

            _target = null;
        }
    }
}
