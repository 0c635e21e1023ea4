/*
 * Sealed subclass of UISpaceRotate_Dll in mono.ui.space, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;


using game.ui;

namespace mono.ui.space {
    public sealed class UISpaceRotate : UISpaceRotate_Dll {
    }
}
