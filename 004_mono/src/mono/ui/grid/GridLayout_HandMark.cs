/*
 * Edit-mode subclass of GridLayoutHandMark_Dll, declaring no members of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using XLua;


using game.ui;

namespace mono.ui.grid {
	[ExecuteInEditMode]
    public class GridLayout_HandMark : GridLayoutHandMark_Dll {
    }
}
