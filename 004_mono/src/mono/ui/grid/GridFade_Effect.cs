/*
 * Sealed subclass of GridFadeEffect_Dll in mono.ui.grid, declaring no members.
 */
using UnityEngine;

using XLua;


using game.ui;

namespace mono.ui.grid {
    public sealed class GridFade_Effect : GridFadeEffect_Dll {
    }
}
