/*
 * Parameter kinds with fixed values 0 to 3, so each keeps its number if members are reordered.
 */
using pure.utils.json;

namespace pure.stateMachine.machine
{
    public enum CpxParameterType
    {
        Bool = 0,
        Float = 1,
        Int = 2,
        Trigger = 3
    }
}
