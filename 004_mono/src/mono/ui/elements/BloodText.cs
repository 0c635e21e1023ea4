/*
 * Sealed subclass of PBloodText_Dll, with no attributes or members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


using pure.refactor.attributes;
using pure.ui;

using game.ui;

namespace mono.ui.elements {
    public sealed class BloodText : PBloodText_Dll {
    }
}
