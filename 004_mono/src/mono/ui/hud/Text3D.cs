/*
 * Edit-mode subclass of Text3D_Dll in mono.ui.hud, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;


using pure.ui;

namespace mono.ui.hud {
	[ExecuteInEditMode]
    public class Text3D : Text3D_Dll {
    }
}
