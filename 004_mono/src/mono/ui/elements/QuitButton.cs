/*
 * Sealed subclass of QuitButton_Dll, with no attributes or members.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using XLua;


using game.ui;

namespace mono.ui.elements {
    public sealed class QuitButton : QuitButton_Dll {
    }
}
