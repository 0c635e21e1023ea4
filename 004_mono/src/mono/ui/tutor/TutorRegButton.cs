/*
 * Sealed subclass of TutorRegButton_Dll in mono.ui.tutor, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.refactor.attributes;

using game.tutor;
using game.ui;

namespace mono.ui.tutor {
    public sealed class TutorRegButton : TutorRegButton_Dll {
    }
}
