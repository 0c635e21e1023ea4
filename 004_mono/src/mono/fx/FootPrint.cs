/*
 * Sealed concrete subclass of FootPrint_Dll that adds no members.
 */
using game.mono.fx;

namespace mono.fx
{
    public sealed class FootPrint : FootPrint_Dll { }
}
