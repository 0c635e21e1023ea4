/*
 * Sealed subclass of PToggle_Dll, with no attributes or members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XLua;
using game.mono;
using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
    public sealed class PToggle : PToggle_Dll {
    }
}
