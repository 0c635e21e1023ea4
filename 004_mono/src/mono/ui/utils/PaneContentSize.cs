/*
 * Edit-mode sealed subclass of PaneContentSize_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;


using game.ui;

namespace mono.ui.utils {
	[ExecuteInEditMode]
    public sealed class PaneContentSize : PaneContentSize_Dll {
    }
}
