/*
 * Edit-mode sealed subclass of PTransparentMask_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
	[ExecuteInEditMode]
    public sealed class PTransparentMask : PTransparentMask_Dll {
    }
}
