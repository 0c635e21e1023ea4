/*
 * Edit-mode subclass of GridLayoutAlign_Dll, declaring no members of its own.
 */
using UnityEngine;
using XLua;

using game.ui;

namespace mono.ui.grid {
	[ExecuteInEditMode]
    public class GridLayout_Align : GridLayoutAlign_Dll {
    }
}
