/*
 * Sealed subclass of TutorArrow_Dll in mono.ui.tutor, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;


using game.tutor;
using game.ui;

namespace mono.ui.tutor {
    public sealed class TutorArrow : TutorArrow_Dll {
    }
}
