/*
 * Sealed subclass of game.ui.RawVideoQueue_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace mono.ui.elements {
    public sealed class RawVideoQueue : game.ui.RawVideoQueue_Dll {
    } 
}
