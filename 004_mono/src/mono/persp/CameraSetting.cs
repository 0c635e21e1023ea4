/*
 * Sealed concrete subclass of CameraSetting_Dll that adds no members.
 */
using game.cam;

namespace mono.persp
{
    public sealed class CameraSetting : CameraSetting_Dll { }
}
