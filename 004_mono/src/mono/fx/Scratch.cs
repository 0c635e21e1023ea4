/*
 * Sealed concrete subclass of Scratch_Dll that adds no members.
 */
using game.mono.fx;

namespace mono.fx
{
    public sealed class Scratch : Scratch_Dll { }
}
