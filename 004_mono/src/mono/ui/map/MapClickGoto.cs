/*
 * Sealed subclass of MapClickGoto_Dll in mono.ui.map, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using pure.refactor.attributes;

using game.ui;

namespace mono.ui.map {
    public sealed class MapClickGoTo : MapClickGoto_Dll {
    }
}
