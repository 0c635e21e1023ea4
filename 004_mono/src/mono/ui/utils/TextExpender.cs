/*
 * Edit-mode sealed subclass of TextExpender_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;
using pure.refactor.attributes;

using game.ui;

namespace mono.ui.utils {
    [ExecuteInEditMode]
    public sealed class TextExpender : TextExpender_Dll {
    }
}
