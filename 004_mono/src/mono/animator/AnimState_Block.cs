/*
 * Sealed concrete subclass of AnimStateBlock_Dll that adds no members.
 */
using game.mono.animator;

namespace mono.animator
{
    public sealed class AnimState_Block : AnimStateBlock_Dll { }
}
