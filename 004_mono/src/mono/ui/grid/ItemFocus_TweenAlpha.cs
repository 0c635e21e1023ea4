/*
 * Sealed subclass of ItemFocusTweenAlha_Dll in mono.ui.grid, declaring no members.
 */
using UnityEngine;

using game.ui;

namespace mono.ui.grid {
    public sealed class ItemFocus_TweenAlpha : ItemFocusTweenAlha_Dll {
    }
}
