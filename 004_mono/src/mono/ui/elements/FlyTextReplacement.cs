/*
 * Sealed subclass of FlyTextReplacement_Dll in mono.ui.elements, declaring no members.
 */
using game.ui;

namespace mono.ui.elements {
    public sealed class FlyTextReplacement : FlyTextReplacement_Dll {
    }
}
