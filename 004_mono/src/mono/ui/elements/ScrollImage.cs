/*
 * Sealed subclass of game.ui.ScrollImage_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using game.ui;

namespace mono.ui.elements {
    public sealed class ScrollImage : game.ui.ScrollImage_Dll {
    } 
}
