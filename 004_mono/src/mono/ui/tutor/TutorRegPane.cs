/*
 * Sealed subclass of TutorRegPane_Dll in mono.ui.tutor, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.refactor.attributes;

using game.tutor;
using game.ui;

namespace mono.ui.tutor {
    public sealed class TutorRegPane : TutorRegPane_Dll {
    }
}
