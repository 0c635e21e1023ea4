/*
 * Sealed concrete subclass of RandomEventGroup_Dll that adds no members.
 */
using game.mono.data;

namespace mono.scene
{
    public sealed class RandomEventGroup : RandomEventGroup_Dll { }
}
