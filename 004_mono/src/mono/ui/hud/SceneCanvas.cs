/*
 * Edit-mode SceneCanvas_Dll subclass, internal to its assembly since it has no access modifier.
 */
using UnityEngine;

using pure.refactor.attributes;
using pure.ui;

namespace mono.ui.hud {
	[ExecuteInEditMode]
	class SceneCanvas : SceneCanvas_Dll {
    }
}
