using UnityEngine;
using UnityEngine.EventSystems;

using pure.ui.layout.helper;
using pure.attributes;
using pure.native.math;

using game.ui;

namespace mono.ui.space {
    /// <summary>
    /// Sealed component over UISpaceRotate_Dll with no added members.
    /// </summary>
    public sealed class UISpaceRotate : UISpaceRotate_Dll {
    }
}
