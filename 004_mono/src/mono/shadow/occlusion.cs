/*
 * Sealed occlusion component that takes all its behaviour from Occlusion_Dll.
 */
namespace mono.shadow
{
    public sealed class Occlusion : game.mono.shadow.Occlusion_Dll
    {
    }
}
