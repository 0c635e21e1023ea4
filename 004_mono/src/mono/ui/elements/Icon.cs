/*
 * Edit-mode sealed subclass of PIcon_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
	[ExecuteInEditMode]
    public sealed class Icon : PIcon_Dll {
    }
}
