/*
 * Sealed subclass of ScrollIndexer_Dll in mono.ui.controls, declaring no members of its own.
 */
using game.ui;

namespace mono.ui.controls {
    public sealed class ScrollIndexer : ScrollIndexer_Dll {
    }
}
