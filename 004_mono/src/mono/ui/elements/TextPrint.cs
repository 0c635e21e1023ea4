using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Profiling;
using UnityEngine.EventSystems;
using DG.Tweening;

using XLua;

using pure;
using pure.algorithm;
using pure.attributes;
using pure.logic.data;
using pure.native.math;
using pure.refactor.attributes;

using game.data;
using game.mediator;
using game.misc;
using game.model;
using game.model.map;
using game.model.ui;
using game.mono.action;
using game.ui;

namespace mono.ui.elements {
    /// <summary>
    /// Two sealed wrappers live in this file; TextPrint adds nothing to TextPrint_Dll.
    /// </summary>
    public sealed class TextPrint : TextPrint_Dll {
    }

    /// <summary>
    /// TimeLocker adds nothing to TimeLocker_Dll.
    /// </summary>
    public sealed class TimeLocker : TimeLocker_Dll {
    }
}
