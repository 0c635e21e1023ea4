/*
 * Sealed subclass of MapControl_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;

using pure.refactor.attributes;

using game.ui;

namespace mono.ui.map {
    public sealed class MapControl : MapControl_Dll {
    }
}
