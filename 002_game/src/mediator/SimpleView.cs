/*
 * Lua-driven view that wraps one GameObject and a Lua table of optional callbacks. Show parents
 * the object under the UI group and activates it, and Hide detaches and deactivates it; Init only
 * calls back. Each method then calls the table's onShow, onHide or onInit, when present, with the
 * table, this view and the object.
 */
using UnityEngine;
using XLua;
using game.ui;
using pure.utils.memory;
using System;

namespace game.mediator
{
    [LuaCallCSharp]
    public class SimpleView : UIRendererBase
    {
        public GameObject go;
        public LuaTable table;

        protected override Transform renderRoot { get { return go.transform; } }
        const string K_ONSHOW = "onShow";
        const string K_ONHIDE = "onHide";
        const string K_ONINIT = "onInit";
        public void Show()
        {
            var prefabRoot = CanvasManager.uiGroup.transform;
            // Passing false keeps the object's local position and scale rather than its world
            // placement.
            go.transform.SetParent(prefabRoot, false);
            GameObjectUtils.SetActive(go, true);
            LuaFunction onShow ;
            if (table.TryGet<string, LuaFunction>(K_ONSHOW, out onShow))
            {
                onShow.Action(table, this, go);
            }
        }

        public void Hide()
        {
            // Detaches to the scene root before deactivating, so a hidden view sits outside the UI
            // hierarchy.
            go.transform.SetParent(null, false);
            GameObjectUtils.SetActive(go, false);
            LuaFunction onHide;
            if (table.TryGet<string, LuaFunction>(K_ONHIDE, out onHide))
            {
                onHide.Action(table, this, go);
            }
        }

        public void Init()
        {
            LuaFunction onInit;
            if (table.TryGet<string, LuaFunction>(K_ONINIT, out onInit))
            {
                onInit.Action(table, this, go);
            }
        }
    }
}
