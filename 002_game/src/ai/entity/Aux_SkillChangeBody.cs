/*
 * Hides the entity on Enter and records the frame. A few frames later it forces the stored attack
 * and detaches itself.
 */
using System;
using game.mono;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using game.ai.machine.vo;

namespace game.ai.entity
{
    public class Aux_SkillChangeBody :IAuxInternalTick
    {
        public Aux_SkillChangeBody(AttackVO vo)
        {
            _attack = vo;
        }

        private IModelEntity _entity;
        private readonly AttackVO _attack;

        private long _frame;

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = entity as IModelEntity;
            if (_entity == null)
            {
                // Attaching to an entity that is not an IModelEntity throws at once rather than
                // failing on Enter.
                throw new Exception(string.Format("entity {0} is not typeof IModelEntity", entity));
            }
        }

        void IAuxiliary.Enter()
        {
            _frame = _entity.time.frame;
            _entity.visible = false;
        }

        void ITicker.Tick(double now)
        {
            // Fires once more than three frames have passed, e.g. entering at frame 100 triggers
            // at frame 104.
            if (_entity.time.frame - _frame > 3)
            {
                _entity.attackCollection.Force(_attack);
                _entity.Detach<Aux_SkillChangeBody>(this);
            }
        }

        void IAuxiliary.Exit()
        {
        }
    }
}
