/*
 * Subclass of CameraRotateJoystick_Dll in mono.ui.joystick, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using XLua;


using game.ui;

namespace mono.ui.joystick {
    public class CameraRotateJoystick : CameraRotateJoystick_Dll {
    }
}
