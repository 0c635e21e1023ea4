/*
 * Sealed subclass of SpaceRoot_Dll in mono.ui.space, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure.refactor.attributes;
using pure.ui;

using game.ui;

namespace mono.ui.space {
    public sealed class RTSpaceRoot : SpaceRoot_Dll {
    }
}
