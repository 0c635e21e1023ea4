/*
 * Edit-mode sealed subclass of RTPortraitSpace_Dll, declaring no members.
 */
using UnityEngine;

using pure.ui;

using game.ui;

namespace mono.ui.space {
	[ExecuteInEditMode]
    public sealed class RTPortraitSpace : RTPortraitSpace_Dll {
    }
}
