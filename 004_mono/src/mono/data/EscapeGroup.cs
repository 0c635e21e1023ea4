/*
 * Sealed concrete EscapeGroup_Dll subclass placed in the mono.data namespace.
 */
using game.mono.mono;

namespace mono.data
{
    public sealed class EscapeGroup : EscapeGroup_Dll { }
}
