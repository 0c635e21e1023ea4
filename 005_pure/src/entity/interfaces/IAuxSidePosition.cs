/*
 * Auxiliary components attach to an entity and are entered and exited; one kind also exposes a
 * world position.
 */
using pure.stateMachine.interfaces;

namespace pure.entity.interfaces
{
    public interface IAuxSidePosition : IAuxiliary
    {
        UnityEngine.Vector3 position { get; }
    }

    public interface IAuxiliary {
        void SetEntity(IEntity entity);
        
        void Enter();

        void Exit();
    }
}
