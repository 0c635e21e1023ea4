/*
 * Unsealed concrete MachineAsset_Dll subclass, so other classes may derive from it.
 */
using game.mono.ai;

namespace mono.data
{
    public class MachineAsset : MachineAsset_Dll { }
}
