using UnityEngine;
using UnityEngine.EventSystems;

using DG.Tweening;

using XLua;

using pure.algorithm.time;
using pure.attributes;
using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
    /// <summary>
    /// Sealed component over PPanel_Dll with no added members.
    /// </summary>
    public sealed class Panel : PPanel_Dll {
    }
}
