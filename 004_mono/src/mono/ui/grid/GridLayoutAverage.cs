
/*
 * Edit-mode subclass of GridLayoutAverage_Dll, declaring no members of its own.
 */
using UnityEngine;

using XLua;


using game.ui;

namespace mono.ui.grid {
	[ExecuteInEditMode]
    public class GridLayoutAverage : GridLayoutAverage_Dll {
    }
}
