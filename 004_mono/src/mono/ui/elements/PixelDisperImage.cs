using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

using pure.refactor.attributes;

using game.ui;
using game.model;
using game.mono.action;

namespace mono.ui.elements {
	/// <summary>
	/// Edit-mode image over PixelDisperImage_Dll.
	/// </summary>
	[ExecuteInEditMode]
    public sealed class PixelDisperImage : pure.ui.PixelDisperImage_Dll {
    }
}
