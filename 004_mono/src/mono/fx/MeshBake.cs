/*
 * Sealed concrete subclass of MeshBake_Dll that adds no members.
 */
using game.mono.fx;

namespace mono.fx
{
    public sealed class MeshBake : MeshBake_Dll { }
}
