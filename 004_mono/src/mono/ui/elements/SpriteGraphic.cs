/*
 * Edit-mode PSpriteGraphic_Dll subclass listed as UI/Sprite Graphic, requiring a RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

using game.ui;

namespace mono.ui.elements {
	[ExecuteInEditMode]
	[RequireComponent(typeof(RectTransform))]
    [AddComponentMenu("UI/Sprite Graphic", 38)]
    public sealed class SpriteGraphic : pure.ui.PSpriteGraphic_Dll {
    }
}
