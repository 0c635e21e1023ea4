/*
 * Sealed concrete subclass of SceneActAsset_Dll that adds no members.
 */
using game.mono.ai;

namespace mono.data
{
    public sealed class SceneActAsset : SceneActAsset_Dll { }
}
