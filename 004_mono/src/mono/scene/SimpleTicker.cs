/*
 * Sealed concrete subclass of SimpleTicker_Dll that adds no members.
 */
using pure.scene;

namespace mono.scene
{
    public sealed class SimpleTicker : SimpleTicker_Dll { }
}
