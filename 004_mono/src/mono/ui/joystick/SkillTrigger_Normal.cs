using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

using pure.native.math;
using pure.refactor.attributes;

using game.mono.ui;
using game.mono.action;
using game.ui;
using game.ui.skill;

namespace mono.ui.joystick {
    /// <summary>
    /// Normal skill trigger; all logic comes from SkillTriggerNormal_Dll.
    /// </summary>
    public sealed class SkillTrigger_Normal : SkillTriggerNormal_Dll {
    }
}
