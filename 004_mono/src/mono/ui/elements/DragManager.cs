/*
 * Sealed subclass of PDragManager_Dll, with no attributes or members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using XLua;

using pure.ui;
using pure.refactor.attributes;

using game.ui;
using game.mono;

namespace mono.ui.elements {
    public sealed class DragManager : PDragManager_Dll {
    }
}
