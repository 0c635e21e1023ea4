/*
 * Sealed subclass of PRectExpender_Dll in mono.ui.utils, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;

using game.ui;

namespace mono.ui.utils {
    public sealed class RectExpender : PRectExpender_Dll {
    }
}
