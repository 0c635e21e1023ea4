/*
 * Sealed subclass of PVocalSource_Dll, with no attributes or members.
 */
using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
    public sealed class VocalSource : PVocalSource_Dll {
    }
}
