/*
 * Concrete sequence asset component, adding nothing to its base.
 */
using dl.sequence.scene;
using pure.utils.dlltools;

namespace dl.mono.sequence
{
    public sealed class SequenceAsset : SeqAsset_Dll
    {

    }
}
