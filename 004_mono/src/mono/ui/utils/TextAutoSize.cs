/*
 * Edit-mode sealed subclass of TextAutoSize_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;

using game.ui;

namespace mono.ui.utils {
    [ExecuteInEditMode]
    public sealed class TextAutoSize : TextAutoSize_Dll {
    }
}
