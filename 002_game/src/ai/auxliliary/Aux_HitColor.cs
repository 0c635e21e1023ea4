/*
 * Flashes an entity when it is hit. For 0.2 units of entity time, the HitCeoff shader value fades
 * linearly from 1 to 0, and then the auxiliary detaches itself. Instances come from a static pool;
 * Exit resets the value to 0 and returns the instance, so it must not be used after Exit.
 */
using game.ai.entity;
using pure.assetdb;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.physic;
using pure.ticker;
using pure.utils.material;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.auxliliary
{
    public class Aux_HitColor:IAuxInternalTick
    {
        private static readonly ObjectPool<Aux_HitColor> pool = new ObjectPool<Aux_HitColor>();
        public static Aux_HitColor Get()
        {
            return pool.Get();
        }
        private const      float          INETERVAL = 0.2f;
        private IModelEntity _entity;
        private double                    _start;
        private double                    _end;

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = entity as IModelEntity;
        }

        void IAuxiliary.Enter()
        {
            _start = _entity.time.time;
            _end   = _start + INETERVAL;
        }

        void ITicker.Tick(double now)
        {
            // now is compared against times taken from the entity's clock in Enter, so both must
            // share a time base.
            if (now > _end)
            {
                _entity.Detach(this);
                return;
            }
            // Fraction of the flash left, e.g. 0.05 after start it is 0.15 / 0.2 = 0.75.
            float fade = (float) ((_end - now) / (_end - _start));
            new SetShaderPropertyFloatJob().Call(_entity, ShaderProperty.HitCeoff, fade);
        }

        void IAuxiliary.Exit()
        {
            new SetShaderPropertyFloatJob().Call(_entity, ShaderProperty.HitCeoff, 0);
            _entity = null;
            pool.Release(this);
        }
    }
}
