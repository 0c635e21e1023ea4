/*
 * Sealed concrete subclass of Teleport_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class Teleport : Teleport_Dll { }
}
