/*
 * Sealed subclass of SkillLocater_Dll in mono.ui.joystick, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure.refactor.attributes;

using game.ui.skill;

namespace mono.ui.joystick {
    public sealed class SkillLocator : SkillLocater_Dll {
    }
}
