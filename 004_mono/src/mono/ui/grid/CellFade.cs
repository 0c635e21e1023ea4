/*
 * Sealed subclass of CellFade_Dll in mono.ui.grid, declaring no members.
 */
using UnityEngine;


using game.ui;

namespace mono.ui.grid {
    public sealed class CellFade : CellFade_Dll {
    }
}
