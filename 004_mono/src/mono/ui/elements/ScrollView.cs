/*
 * Sealed subclass of game.ui.ScrollRect_Dll, listed in the component menu as UI/Scroll Rect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using pure.ui;

using XLua;

using game.ui;

namespace mono.ui.elements {
    [AddComponentMenu("UI/Scroll Rect", 37)]
    public sealed class ScrollView : game.ui.ScrollRect_Dll {
    }
}
