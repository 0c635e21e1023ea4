/*
 * Sealed concrete subclass of Lighten_Dll that adds no members.
 */
using game.mono.fx;

namespace mono.fx
{
    public sealed class Lighten : Lighten_Dll { }
}
