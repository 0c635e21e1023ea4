/*
 * Base for auxiliaries that detach from their entity once an absolute due time is reached. Each
 * tick compares now with the stored time and either detaches or calls OnUpdate, and exit reaches
 * subclasses through OnExit. SetEntity must run first; it throws for any entity that is not an
 * IModelEntity.
 */
using System;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;

namespace game.ai.entity
{
    public abstract class TimeoutAuxiliary : IAuxInternalTick
    {
        private double _timeout;

        protected IModelEntity entity { get; private set; }
        
        protected TimeoutAuxiliary(double due)
        {
            _timeout = due;
        }

        void IAuxiliary.SetEntity(IEntity value)
        {
            entity = value as IModelEntity;
            if (entity == null)
            {
                throw new Exception($"{value} is not IModelEntity");
            }
        }

        void IAuxiliary.Enter()
        {
            OnEnter();
        }

        protected virtual void OnEnter()
        {
        }

        /// <summary>
        /// Replaces the due time rather than adding to it. With due 10, ExpendTime(15) keeps the
        /// auxiliary alive until the first tick where now is at least 15.
        /// </summary>
        public void ExpendTime(double due)
        {
            _timeout = due;
        }

        void ITicker.Tick(double now)
        {
            if (now >= _timeout)
            {
                entity.Detach(this);
            }
            else
            {
                OnUpdate(now);
            }
        }

        protected virtual void OnUpdate(double now)
        {
        }

        protected virtual void OnExit()
        {
        }

        void IAuxiliary.Exit()
        {
            OnExit();
        }
    }
}
