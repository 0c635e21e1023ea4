/*
 * Subclass of DynImage_Dll in mono.ui.dynamic, declaring no members of its own.
 */
using pure.ui;
using UnityEngine;

namespace mono.ui.dynamic {
    public class DynImage : DynImage_Dll {
    }
}
