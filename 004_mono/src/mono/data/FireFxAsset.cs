/*
 * Sealed concrete subclass of FireFxAsset_Dll that adds no members.
 */
using game.mono.ai;

namespace mono.data
{
    public sealed class FireFxAsset : FireFxAsset_Dll { }
}
