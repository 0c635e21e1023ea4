/*
 * Subclass of GridLayoutCard_Dll in mono.ui.grid, declaring no members.
 */
using UnityEngine;

using XLua;


using game.ui;

namespace mono.ui.grid {
    public class GridLayout_Card : GridLayoutCard_Dll {
    }
}
