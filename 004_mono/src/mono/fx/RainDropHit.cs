/*
 * Sealed concrete subclass of RainDropHit_Dll that adds no members.
 */
using game.mono.fx;

namespace mono.fx
{
    public sealed class RainDropHit : RainDropHit_Dll { }
}
