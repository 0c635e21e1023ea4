/*
 * Wraps a light-shield entity as a ticking auxiliary. SetEntity casts the entity to ILightShield
 * and keeps it. Enter, Exit and Tick each forward to a protected hook that subclasses override.
 */
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.entity;
using pure.ticker;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.entity
{
    public abstract class AuxShieldBase : IAuxInternalTick
    {
        protected ILightShield shield { get; private set; }

        public void SetEntity(IEntity entity)
        {
            // The cast throws InvalidCastException if the entity is not an ILightShield.
            shield = (ILightShield) entity;
        }

        protected virtual void on_enter()
        {
        }

        protected virtual void on_exit()
        {
        }

        public void Enter()
        {
            on_enter();
        }

        public void Exit()
        {
            on_exit();
        }

        protected abstract void on_tick(double now);

        public void Tick(double now)
        {
            on_tick(now);
        }
    }
}
