/*
 * Supplies a CpxController for a state machine.
 */
using pure.stateMachine.machine;

namespace game.mono.ai
{
    /// <summary>
    ///     状态机源
    /// </summary>
    public interface IMachineSource
    {
        CpxController GetControl();
    }
}
