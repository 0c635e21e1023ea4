/*
 * Edit-mode sealed subclass of MeshMaskModifier_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using game.ui;
using game.mono;

namespace mono.ui.elements {
	[ExecuteInEditMode]
    public sealed class MeshMaskModifer : MeshMaskModifier_Dll {
    }
}
