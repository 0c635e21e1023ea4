/*
 * Sealed subclass of SkillTriggerJoystick_Dll in mono.ui.joystick, declaring no members.
 */
using UnityEngine;

using pure.refactor.attributes;

using game.ui.skill;

namespace mono.ui.joystick {
    public sealed class SkillTrigger_Joystick : SkillTriggerJoystick_Dll {        
    }
}
