/*
 * Declares TextPrint and TimeLocker, sealed subclasses of TextPrint_Dll and TimeLocker_Dll with no
 * members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using XLua;

using pure;
using pure.refactor.attributes;

using game.mediator;
using game.ui;

namespace mono.ui.elements {
    public sealed class TextPrint : TextPrint_Dll {
    }

    public sealed class TimeLocker : TimeLocker_Dll {
    }
}
