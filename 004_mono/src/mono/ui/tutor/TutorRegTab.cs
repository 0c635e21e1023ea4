/*
 * Sealed subclass of TutorRegTab_Dll in mono.ui.tutor, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;
using pure.refactor.attributes;

using game.ui;
using game.tutor;

namespace mono.ui.tutor {
    public sealed class TutorRegTab : TutorRegTab_Dll {
    }
}
