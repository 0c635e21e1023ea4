/*
 * Sealed subclass of AutoPosition_Dll in mono.ui.utils, declaring no members.
 */
using UnityEngine;

using pure.refactor.attributes;

using game.ui;

namespace mono.ui.utils {
    public sealed class AutoPosition : AutoPosition_Dll {        
    }
}
