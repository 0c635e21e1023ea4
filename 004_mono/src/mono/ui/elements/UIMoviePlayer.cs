
/*
 * Sealed subclass of PMoviePlayer_Dll in mono.ui.elements, declaring no members.
 */
using pure.refactor.attributes;
using pure.ui;
using UnityEngine;

namespace mono.ui.elements {
    public sealed class UIMoviePlayer : PMoviePlayer_Dll {
    }
}
