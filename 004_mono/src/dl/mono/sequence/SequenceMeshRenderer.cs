/*
 * Concrete sequence mesh renderer component, adding nothing to its base.
 */
using dl.sequence.scene;
using pure.utils.dlltools;

namespace dl.mono.sequence
{
    public sealed class SequenceMeshRenderer : SeqMeshRenderer_Dll
    {
        
    }
}
