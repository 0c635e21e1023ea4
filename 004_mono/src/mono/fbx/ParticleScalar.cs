/*
 * Sealed concrete subclass of ParticleScalar_Dll that adds no members.
 */
using pure.scene.asset;

namespace mono.fbx
{
    public sealed class ParticleScalar : ParticleScalar_Dll { }
}
