/*
 * PToggleGroup_Dll subclass listed as UI/Toggle Group; Unity allows only one per GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
	[DisallowMultipleComponent]
	[AddComponentMenu("UI/Toggle Group", 32)]
    public sealed class ToggleGroup : PToggleGroup_Dll {
    }
}
