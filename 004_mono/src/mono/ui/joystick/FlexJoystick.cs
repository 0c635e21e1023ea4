/*
 * FlexJoystick_Dll subclass listed as UI/Joy Stick; Unity adds a RectTransform when the object
 * lacks one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using XLua;

using pure.ui;
using pure.refactor.attributes;

using game.ui;

namespace mono.ui.joystick {
	[RequireComponent(typeof(RectTransform))]
    [AddComponentMenu("UI/Joy Stick", 35)]
    public sealed class FlexJoystick : FlexJoystick_Dll {
    }
}
