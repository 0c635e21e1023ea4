using UnityEngine;
using UnityEngine.EventSystems;

using pure.native.math;
using pure.refactor.attributes;

using game.misc;
using game.ui.skill;

namespace mono.ui.joystick {
    /// <summary>
    /// Wraps SkillLocater_Dll; the class name spelling differs from the base.
    /// </summary>
    public sealed class SkillLocator : SkillLocater_Dll {
    }
}
