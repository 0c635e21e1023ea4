/*
 * Sealed subclass of MapFollow_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure.refactor.attributes;

using game;
using game.ui;

namespace mono.ui.map {
    public sealed class MapFollower : MapFollow_Dll {
    }
}
