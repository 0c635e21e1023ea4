/*
 * Sealed subclass of MapContainer_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;

using game.ui;

namespace mono.ui.map {
    public sealed class MapContainer : MapContainer_Dll {
    }
}
