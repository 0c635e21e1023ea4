/*
 * Sealed subclass of pure.ui.UIPrefabRoot_Dll, with no attributes or members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure.ui;

namespace mono.ui.controls {
    public sealed class UIPrefabRoot : pure.ui.UIPrefabRoot_Dll {
    }
}
