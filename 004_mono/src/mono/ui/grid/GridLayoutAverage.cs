using pure.ui.layout.helper;

using UnityEngine;

using XLua;

using pure.attributes;
using pure.native.math;

using game.ui;

namespace mono.ui.grid {
	/// <summary>
	/// Active in edit mode so the averaged layout also arranges children while editing.
	/// </summary>
	[ExecuteInEditMode]
    public class GridLayoutAverage : GridLayoutAverage_Dll {
    }
}
