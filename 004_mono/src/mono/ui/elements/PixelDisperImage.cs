/*
 * Edit-mode sealed subclass of pure.ui.PixelDisperImage_Dll, adding no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


using pure.refactor.attributes;

using game.ui;

namespace mono.ui.elements {
	[ExecuteInEditMode]
    public sealed class PixelDisperImage : pure.ui.PixelDisperImage_Dll {
    }
}
