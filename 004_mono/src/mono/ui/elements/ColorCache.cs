/*
 * Sealed subclass of ColorCache_Dll in mono.ui.elements, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure.ui;
using pure.refactor.attributes;

using game.ui;

namespace mono.ui.elements {
    public sealed class ColorCache : ColorCache_Dll {
    }
}
