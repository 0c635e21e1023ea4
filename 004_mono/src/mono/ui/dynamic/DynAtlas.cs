/*
 * Sealed subclass of DynAtlas_Dll in mono.ui.dynamic, declaring no members.
 */
using pure.ui;

namespace mono.ui.dynamic {
    public sealed class DynAtlas : DynAtlas_Dll {
    }
}
