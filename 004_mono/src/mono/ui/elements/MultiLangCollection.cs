/*
 * Sealed subclass of pure.ui.MultiLangCollection_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace mono.ui.elements {
    public sealed class MultiLangCollection : pure.ui.MultiLangCollection_Dll {
    }
}
