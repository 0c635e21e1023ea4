/*
 * Sealed subclass of RectSnap_Dll in mono.ui.utils, declaring no members.
 */
using UnityEngine;

using pure.ui;

using game.ui;

namespace mono.ui.utils {
    public sealed class RectSnap : RectSnap_Dll {
    }
}
