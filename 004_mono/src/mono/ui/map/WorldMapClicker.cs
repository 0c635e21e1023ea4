/*
 * Sealed subclass of WorldMapClicker_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


using pure.refactor.attributes;

using game;
using game.ui;

namespace mono.ui.map {
    public sealed class WorldMapClicker : WorldMapClicker_Dll {
    }
}
