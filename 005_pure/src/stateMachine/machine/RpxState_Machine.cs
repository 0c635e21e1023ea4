/*
 * Runtime state that hosts a nested machine. Entering it takes a child machine from the pool and
 * enters it on the same layer; each update runs the child before checking this state's Run
 * transitions, and exiting exits the child.
 */
namespace pure.stateMachine.machine
{
    internal sealed class RpxState_Machine : RpxState
    {
        internal RpxMachine childMachine { get; private set; }

        public override void Enter()
        {
            base.Enter();
            var sourceMachine = (CpxState_Machine) source;
            childMachine = RpxMachine.Get(sourceMachine.machine);
            // The child sees the outer machine as its owning machine and shares the controller.
            childMachine.Set(entity, machine, controller);
            childMachine.layer = machine.layer;
            childMachine.Enter();
        }

        public override void UpdateNow(double now)
        {
            childMachine.UpdateNow(now);
            UpdateTransition(now, CpxTransition.CheckMode.Run);
        }

        public override void Exit()
        {
            if (childMachine != null)
            {
                childMachine.Exit();
                childMachine = null;
            }
            base.Exit();
        }
    }
}
