/*
 * Sealed subclass of MapLabel_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;

using game.ui;

namespace mono.ui.map {
    public sealed class MapLabel : MapLabel_Dll {
    }
}
