/*
 * Sealed subclass of MapGuidePath_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;

using pure.refactor.attributes;

using game;
using game.ui;

namespace mono.ui.map {
    public sealed class MapGuidePath : MapGuidePath_Dll {
    }
}
