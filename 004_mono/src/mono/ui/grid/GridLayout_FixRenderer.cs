/*
 * Subclass of GridLayoutFixRenderer_Dll in mono.ui.grid, declaring no members.
 */
using UnityEngine;


using XLua;

using game.ui;

namespace mono.ui.grid {
    public class GridLayout_FixRenderer : GridLayoutFixRenderer_Dll {
    }
}
