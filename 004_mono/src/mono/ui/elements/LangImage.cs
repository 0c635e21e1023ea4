/*
 * Edit-mode sealed subclass of pure.ui.LangImage_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace mono.ui.elements {
	[ExecuteInEditMode]
    public sealed class LangImage : pure.ui.LangImage_Dll {
    }
}
