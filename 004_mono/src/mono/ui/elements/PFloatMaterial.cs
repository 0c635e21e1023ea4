/*
 * Edit-mode PFloatMaterial_Dll subclass listed as UI/Float Material, with no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure.ui;
using pure.refactor.attributes;

using game.ui;

namespace mono.ui.elements {
    [AddComponentMenu("UI/Float Material", 100)]
	[ExecuteInEditMode]
    public sealed class PFloatMaterial : PFloatMaterial_Dll {
    }
}
