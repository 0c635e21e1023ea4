/*
 * Edit-mode sealed subclass of LayoutIgore_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using game.ui;

namespace mono.ui.utils {
	[ExecuteInEditMode]
    public sealed class LayoutIgnore : LayoutIgore_Dll {
    }
}
