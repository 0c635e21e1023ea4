/*
 * Sealed subclass of AvatarInfo_Dll; its body declares no members.
 */
using game.mono.avatar;

namespace mono.fbx
{
    public sealed class AvatorInfo : AvatarInfo_Dll
    {

    }
}
