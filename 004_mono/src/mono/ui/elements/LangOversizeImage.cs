/*
 * Edit-mode sealed subclass of pure.ui.LangOversizeImage_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace mono.ui.elements {
	[ExecuteInEditMode]
    public sealed class LangOversizeImage : pure.ui.LangOversizeImage_Dll {
    }
}
