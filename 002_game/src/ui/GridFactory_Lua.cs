/*
 * Builds grid cells whose behaviour comes from a Lua table. The constructor reads optional
 * functions from the table into typed delegates. If `createItem` exists, each cell gets its own
 * Lua table from it and a LuaItemAction built from that table alone. Otherwise every cell shares
 * the factory table and the other callbacks. The pane setter records whether the pane carries a
 * GridLayoutFixRenderer_Dll, which decides between reusing the pane's skin at the index and
 * picking a prefab. `pane` must be set before CreateInstance, and equality is decided by the
 * wrapped table.
 */
namespace game.ui
{
    using System;
    using UnityEngine;
    using XLua;
    using pure.utils.memory;
    using debug = pure.utils.debug;
    using assetdb = pure.assetdb;

    ///<summary>可通过lua定义生成代理</summary>
    public class GridFactory_Lua : IGridFactory
    {
        private IDataPane _pane;
        /// <summary>
        /// True only when the pane is a Component carrying GridLayoutFixRenderer_Dll;
        /// CreateInstance then skips prefab selection entirely.
        /// </summary>
        private bool _fixRender;
        private readonly On_Normal _on_draw;
        private readonly On_Normal _on_remove;
        private readonly On_Normal _on_init;
        private readonly On_Normal _on_click;
        private readonly On_SelectChange _on_select_change;
        private readonly On_Drag _on_drag;
        private readonly On_Drop _on_drop;
        private readonly Is_Dropable _is_droppable;
        private readonly PickSkin _pick_skin;
        private readonly CreateItem _create_item;
        private readonly PickPrefab _pick_prefab;
        private readonly GetFadeControl _get_fade_control;
        /// <summary>
        /// Unlike the other hooks this stays a raw LuaFunction and is handed to LuaItemAction as
        /// is.
        /// </summary>
        private readonly LuaFunction _get_is_dirty;
        private readonly LuaTable _lua;
        /// <summary>
        /// True when `createItem` was found; in that case the per-event callbacks below are never
        /// read and stay null.
        /// </summary>
        private readonly bool _instantiate;

        public IDataPane pane
        {
            get => _pane;
            set
            {
                // Assigning the same pane again skips the component lookup.
                if (ReferenceEquals(_pane, value)) return;
                _pane = value;
                var comp = _pane as Component;
                // The object cast skips Unity's overloaded null check, and a pane that is not a
                // Component yields false.
                _fixRender = (object) comp != null && comp.GetComponent<GridLayoutFixRenderer_Dll>();
            }
        }

        /// <summary>
        /// pickPrefab wins over pickSkin. If the chosen hook gives no live prefab, an error with
        /// the pane's transform path is logged and skin 0 is used. For example, if pickPrefab
        /// returns 2 and the pane has no skin at 2, the cell falls back to skin 0. The result is
        /// Unity's truth test of the final object.
        /// </summary>
        private bool select_skin(object data, int index, out GameObject go)
        {
            if (_pick_prefab != null)
            {
                var idx = _pick_prefab(_pane, data, index);
                go = pane.GetSkinAt(idx);
                if (go) return true;
                // This logging path requires the pane to be a Component.
                var trans = ((Component) pane).transform;
                debug.GlobalLogger.Error($"[{trans.GetFullPath()}]pane {this} not find prefab at {idx}");
            }
            else if(_pick_skin != null)
            {
                string skin = _pick_skin(_pane, data, index);
                // A null or empty skin name skips loading and goes straight to skin 0.
                if (!string.IsNullOrEmpty(skin))
                {
                    var prefabLoader = new assetdb.PrefabLoader();
                    prefabLoader.Read(skin, assetdb.AssetLife.KeepForever);
                    go = prefabLoader.prefab;
                    if (go) return true;
                    var trans = ((Component) pane).transform;
                    debug.GlobalLogger.Error($"[{trans.GetFullPath()}]pane {this} not find prefab at {skin}");
                }
            }
            go = _pane.GetSkinAt(0);
            return go;
        }

        /// <summary>
        /// Keys missing from the table leave their delegate null, and a null delegate is simply
        /// passed on or skipped.
        /// </summary>
        internal GridFactory_Lua(LuaTable f)
        {
            _lua = f;
            _lua.TryGet("createItem", out _create_item);
            _lua.TryGet("pickPrefab", out _pick_prefab);
            _lua.TryGet("pickSkin", out _pick_skin);

            _instantiate = _create_item != null;
            if (!_instantiate)
            {
                _lua.TryGet("draw", out _on_draw);
                _lua.TryGet("onRemove", out _on_remove);
                _lua.TryGet("onInit", out _on_init);
                _lua.TryGet("onClick", out _on_click);
                _lua.TryGet("onSelectChange", out _on_select_change);
                _lua.TryGet("onDrag", out _on_drag);
                _lua.TryGet("onDrop", out _on_drop);
                _lua.TryGet("dropable", out _is_droppable);
                _lua.TryGet("getFadeControl", out _get_fade_control);
                _lua.TryGet("sizeDirty", out _get_is_dirty);
            }
        }


        ISelectableItem IGridFactory.CreateInstance(object data, int index)
        {
            // With no table, CreateDemoCell throws "Not Supported", so callers get an exception
            // rather than a cell.
            if (_lua == null)
            {
                debug.GlobalLogger.Log("lua file lost");
                return CreateDemoCell();
            }
            // Either a fresh per-cell table from createItem or the shared factory table.
            var item = _create_item != null ? _create_item(pane, data, index) : _lua;
            ISelectableItem res;
            if (_fixRender)
            {
                // With a fixed renderer, the skin is taken at the cell's own index rather than
                // through select_skin.
                res = new FixSelecableItem(_pane.GetSkinAt(index));
            }
            else
            {
                if (!select_skin(data, index, out var go))
                {
                    debug.GlobalLogger.Error($"{this} prefab list is empty");
                    return CreateDemoCell();
                }
                res = new SelectableItem();
                res.SetPrefab(go);
            }
            // Unset callbacks reach LuaItemAction as null.
            res.itemAction = _instantiate
                ? (IItemAction) new LuaItemAction(item)
                : new LuaItemAction(item
                    , _on_init
                    , _on_draw
                    , _on_click
                    , _on_select_change
                    , _on_drag
                    , _on_drop
                    , _is_droppable
                    , _on_remove
                    , _get_fade_control
                    , _get_is_dirty
                );

            return res;
        }

        private static ISelectableItem CreateDemoCell()
        {
            throw new Exception("Not Supported");
        }

        /// <summary>
        /// Returns false whenever either side is null, even when both are, so `x != null` is true
        /// for a null `x`.
        /// </summary>
        public static bool operator ==(GridFactory_Lua lhs, GridFactory_Lua rhs)
        {
            return !ReferenceEquals(lhs, null) && !ReferenceEquals(rhs, null) && lhs._lua == rhs._lua;
        }

        public static bool operator !=(GridFactory_Lua lhs, GridFactory_Lua rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object o)
        {
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance.
            if (o == null || GetType() != o.GetType()) return false;
            var f = o as GridFactory_Lua;
            return !ReferenceEquals(f, null) && f._lua == _lua;
        }

        public override int GetHashCode()
        {
            // Uses -1 when there is no table, matching Equals, which compares only the tables.
            return _lua != null ? _lua.GetHashCode() : -1;
        }

        /// <summary>
        /// 创建元素，lua中可由类似初始化代码完成 格子初始化代码
        /// initDefaultPropert = function(item)
	    //        --item.hideWhenSelected = true
	    //        --item.unselectedGraphic.enabled = false
        //        end
        ///</summary>
        [CSharpCallLua]
        public delegate LuaTable CreateItem(IDataPane pane, object data, int index);

        /// <summary>
        /// Each delegate mirrors the signature of a Lua function, and [CSharpCallLua] lets xLua
        /// bind Lua functions to it.
        /// </summary>
        [CSharpCallLua]
        public delegate string GetFadeControl(LuaTable tb, ISelectableItem item, object data, int index, int inout);

        [CSharpCallLua]
        public delegate bool Is_Dropable(LuaTable tb, ISelectableItem item, object data, LuaTable dragger,
            object dragData);

        [CSharpCallLua]
        public delegate void On_Drag(LuaTable tb, ISelectableItem item, object data, int index, int status);

        [CSharpCallLua]
        public delegate void On_Drop(LuaTable tb, ISelectableItem item, object data, int index,
            ISelectableItem droper, object dropData, int status);

        [CSharpCallLua]
        public delegate void On_Normal(LuaTable tb, ISelectableItem item, object data, int index, int col, int row);

        [CSharpCallLua]
        public delegate void On_SelectChange(LuaTable tb, ISelectableItem item, object data, bool selected);

        /// <summary>
        /// Returns an index into the pane's skins, used by select_skin.
        /// </summary>
        [CSharpCallLua]
        public delegate int PickPrefab(IDataPane pane, object data, int index);

        /// <summary>
        /// Returns a name passed to PrefabLoader.Read.
        /// </summary>
        [CSharpCallLua]
        public delegate string PickSkin(IDataPane pane, object data, int index);
    }
}
