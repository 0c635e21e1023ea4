/*
 * Lua-callable sealed subclass of SkillControl_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using XLua;


using game.ui.skill;

namespace mono.ui.joystick {
    [LuaCallCSharp]
    public sealed class SkillControl : SkillControl_Dll {
    }
}
