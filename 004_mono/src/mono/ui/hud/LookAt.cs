/*
 * Sealed subclass of LookAt_Dll in mono.ui.hud, declaring no members.
 */
using UnityEngine;

using pure.refactor.attributes;

using game.mono.misc;
using game.ui;

namespace mono.ui.hud {
    public sealed class LookAt : LookAt_Dll {
    }
}
