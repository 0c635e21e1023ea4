/*
 * Sealed concrete subclass of PortraitSkill_Dll that adds no members.
 */
using game.ui;

namespace mono.fbx
{
    public sealed class PortraitSkill : PortraitSkill_Dll { }
}
