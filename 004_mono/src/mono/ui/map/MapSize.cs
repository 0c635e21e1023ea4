/*
 * Sealed subclass of MapSize_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;


using XLua;

using pure.refactor.attributes;
using game;
using game.ui;

namespace mono.ui.map {
    public sealed class MapSize : MapSize_Dll {
    }
}
