/*
 * Implements IAuxiliary with SetEntity, Enter and Exit that do nothing, so subclasses override
 * only the hooks they need.
 */
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using UnityEngine;

namespace game.ai.entity
{
    public class DataAuxilary : IAuxiliary
    {

        public virtual void SetEntity(IEntity en)
        {
        }

        public virtual void Enter()
        {
        }

        public virtual void Exit()
        {
        }
    }
}
