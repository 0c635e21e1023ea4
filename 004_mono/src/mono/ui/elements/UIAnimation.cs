/*
 * Sealed subclass of game.ui.UIAnimation_Dll in mono.ui.elements, with no attributes or members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


using XLua;

using pure.refactor.attributes;

using game;
using game.ui;
using game.mono;

namespace mono.ui.elements {
    public sealed class UIAnimation : game.ui.UIAnimation_Dll {
    }
}
