/*
 * Sealed concrete subclass of ReflectCamera_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class ReflectCamera : ReflectCamera_Dll { }
}
