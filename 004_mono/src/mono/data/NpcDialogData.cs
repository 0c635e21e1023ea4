/*
 * Sealed concrete subclass of NpcDialogData_Dll with an empty body.
 */
using game.mono.ai;

namespace mono.data
{
    public sealed class NpcDialogData : NpcDialogData_Dll
    {
    }
}
