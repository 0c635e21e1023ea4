/*
 * Sealed subclass of SkillTriggerNormal_Dll in mono.ui.joystick, with no attributes or members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


using pure.refactor.attributes;

using game.ui;
using game.ui.skill;

namespace mono.ui.joystick {
    public sealed class SkillTrigger_Normal : SkillTriggerNormal_Dll {
    }
}
