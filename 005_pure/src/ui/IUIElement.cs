/*
 * Minimal UI element: a name and a Transform.
 */
using UnityEngine;
using XLua;

namespace pure.ui
{
    public interface IUIElement {
        string name { get; }

        Transform transform { get; }
    }
}
