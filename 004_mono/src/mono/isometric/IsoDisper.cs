/*
 * Sealed concrete subclass of IsoDisper_Dll that adds no members.
 */
using game.mono.isometric;

namespace mono.isometric
{
    public sealed class IsoDisper : IsoDisper_Dll { }
}
