/*
 * Sealed concrete subclass of SceneActData_Dll that adds no members.
 */
using game.mono.ai;

namespace mono.data
{
    public sealed class SceneActData : SceneActData_Dll { }
}
