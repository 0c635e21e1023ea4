/*
 * Common base for controller, machine and state runtimes. It holds the entity, owning machine and
 * controller that Set wires in and Exit clears, plus pool bookkeeping used by RpxPool.
 */
using XLua;

namespace pure.stateMachine.machine
{
    public abstract class RpxCore
    {
        public abstract void Enter();

        public abstract void UpdateNow(double now);

        public long instanceID { get; set; }
        public long useInstanceID { get; set; }

        public pure.stateMachine.interfaces.IComplexEntity entity { get; private set; }

        public long entityId
        {
            // -1 means no entity is attached.
            get { return entity == null ? -1 : entity.id; }
        }

        public RpxMachine machine { get; private set; }

        public RpxController controller { get; private set; }

        public long machineId
        {
            // -1 when not inside a machine; the root controller has none.
            get { return machine == null ? -1 : machine.sourceMachine.uuid; }
        }

        internal virtual RpxCore Set(pure.stateMachine.interfaces.IComplexEntity e, RpxMachine m, RpxController c)
        {
            entity = e;
            machine = m;
            controller = c;
            return this;
        }

        protected void PrintDebugInfo(string msg)
        {
        }

        public virtual void Exit()
        {
            machine = null;
            entity = null;
            controller = null;
        }

        /// <summary>
        /// Set and cleared by RpxPool so an object goes back to the pool at most once per Get; the
        /// XLua BlackList attribute keeps it out of the Lua bindings.
        /// </summary>
        [BlackList]
        public bool fromPool { get; set; }
    }
}
