/*
 * Unsealed concrete MachineData_Dll subclass, so other classes may derive from it.
 */
using game.mono.ai;

namespace mono.data
{
    public class MachineData : MachineData_Dll { }
}
