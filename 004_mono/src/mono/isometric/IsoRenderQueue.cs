/*
 * Sealed concrete subclass of IsoRenderQueue_Dll that adds no members.
 */
using game.mono.isometric;

namespace mono.isometric
{
    public sealed class IsoRenderQueue : IsoRenderQueue_Dll { }
}
