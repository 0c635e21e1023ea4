/*
 * Sealed concrete subclass of NpcFuncMagicBox_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncMagicBox : NpcFuncMagicBox_Dll{ }
}
