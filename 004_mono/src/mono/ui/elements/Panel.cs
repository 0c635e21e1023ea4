/*
 * Sealed subclass of PPanel_Dll, with no attributes or members.
 */
using UnityEngine;
using UnityEngine.EventSystems;


using XLua;

using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
    public sealed class Panel : PPanel_Dll {
    }
}
