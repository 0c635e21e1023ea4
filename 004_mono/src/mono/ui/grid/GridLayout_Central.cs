
/*
 * Edit-mode subclass of GridLayoutCentral_Dll, declaring no members of its own.
 */
using UnityEngine;

using XLua;

using game.ui;

namespace mono.ui.grid {
	[ExecuteInEditMode]
    public class GridLayout_Central : GridLayoutCentral_Dll {
    }
}
