/*
 * Sealed subclass of game.ui.CanvasLimit_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace mono.ui.utils {
    public sealed class CanvasLimit : game.ui.CanvasLimit_Dll {
    }
}
