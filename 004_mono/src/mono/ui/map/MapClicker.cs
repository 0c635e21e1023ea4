/*
 * Sealed subclass of MapClicker_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure.refactor.attributes;

using game;
using game.ui;

namespace mono.ui.map {
    public sealed class MapClicker : MapClicker_Dll {
    }
}
