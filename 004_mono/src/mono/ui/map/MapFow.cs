/*
 * Sealed subclass of MapFow_Dll in mono.ui.map, with no attributes or members.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

using pure.refactor.attributes;

using XLua;

using game;
using game.ui;

namespace mono.ui.map {
    public sealed class MapFow : MapFow_Dll {
    }
}
