/*
 * Sealed subclass of LayoutContentSize_Dll in mono.ui.utils, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using XLua;

using game.ui;

namespace mono.ui.utils {
    public sealed class LayoutContentSize : LayoutContentSize_Dll {
    }
}
