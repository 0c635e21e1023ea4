/*
 * Non-abstract subclass of SkillLocater_Dll that adds no members.
 */
namespace game.ui.skill
{
    using UnityEngine;

    internal class InternalSkillLocalte : SkillLocater_Dll
    {
    }
}
