/*
 * Adapts a Lua table to IItemAction so that grid items call Lua callbacks. Callbacks come either
 * from named fields of the table or from delegates passed to the second constructor. Most hooks
 * skip the call, or return a default, when their delegate is null. The table is passed as the
 * first argument of every callback, so Lua code receives its own state. Dispose disposes the table
 * only when the instance was built from the table's fields.
 */
using game.mono;
using pure.ui;
using UnityEngine;
using pure.utils.debug;
using XLua;

namespace game.ui
{
	public class LuaItemAction : IItemAction
	{

		/// <summary>
		/// Delegates may be null, and the hooks below treat null as having no handler.
		/// </summary>
		private GridFactory_Lua.On_Normal _on_draw;
		private GridFactory_Lua.On_Normal _on_remove;
		private GridFactory_Lua.On_Normal _on_init;
		private GridFactory_Lua.On_Normal _on_click;
		private GridFactory_Lua.On_SelectChange _on_select_change;
		private GridFactory_Lua.On_Drag _on_drag;
		private GridFactory_Lua.On_Drop _on_drop;
		private GridFactory_Lua.Is_Dropable _is_droppable;
		private GridFactory_Lua.GetFadeControl _get_fade_control;
		/// <summary>
		/// Held as a raw LuaFunction and invoked through its generic Func helper instead of a typed
		/// delegate.
		/// </summary>
		private LuaFunction _get_is_dirty;


		/// <summary>
		/// Reads each callback from the table by field name and marks the instance disposable, so
		/// Dispose also disposes the table.
		/// </summary>
		public LuaItemAction(LuaTable l)
		{
			_lua = l;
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
			_disposable = true;
		}


		/// <summary>
		/// Takes delegates that are already resolved; because _disposable is false, Dispose leaves
		/// the table to the caller.
		/// </summary>
		public LuaItemAction(LuaTable l, GridFactory_Lua.On_Normal on_init,
		  GridFactory_Lua.On_Normal on_draw, GridFactory_Lua.On_Normal on_click, GridFactory_Lua.On_SelectChange on_select,
		  GridFactory_Lua.On_Drag on_drag, GridFactory_Lua.On_Drop on_drop, GridFactory_Lua.Is_Dropable droppable,GridFactory_Lua.On_Normal on_remove
			, GridFactory_Lua.GetFadeControl get_fade_control, LuaFunction size_dirty)
		{
			_lua = l;
			_on_init = on_init;
			_on_draw = on_draw;
			_on_click = on_click;
			_on_select_change = on_select;

			_on_drag = on_drag;
			_on_drop = on_drop;
			_is_droppable = droppable;
			_on_remove = on_remove;
			_get_fade_control = get_fade_control;

			_get_is_dirty = size_dirty;
			_disposable = false;
		}

		void IItemAction.Draw(ISelectableItem item, object data)
		{
			if (_on_draw != null) {
				// Lua receives the table, item, data, index, column and row.
				_on_draw(_lua, item, data, item.index, item.column, item.row);
			}
		}

		void IItemAction.OnClick(ISelectableItem item, object data) 
		{
			if (_on_click != null) {
				_on_click(_lua, item, data, item.index, item.column, item.row);
			}
		}

		/// <summary>
		/// Asks Lua whether the item must be measured again; with no sizeDirty function the size
		/// counts as clean.
		/// </summary>
		bool IItemAction.IsSizeDirty(ISelectableItem item, object data)
		{
			if(_get_is_dirty != null)
				return _get_is_dirty.Func<LuaTable, ISelectableItem, object, int, bool>(_lua, item, data, item.index);

			return false;
		}

		/// <summary>
		/// The closure is whatever object was registered with the click; only a LuaFunction is
		/// invoked, and other types are ignored.
		/// </summary>
		void IItemAction.OnClosureClick(ISelectableItem item, object data, object call)
		{
			var l = call as LuaFunction;
			if (l != null) {
				l.Action<LuaTable, ISelectableItem, object, int, int, int>(_lua, item, data, item.index, item.column, item.row);
			}
		}

		void IItemAction.OnInit(ISelectableItem item, object data)
		{
			if (_on_init != null) {
				_on_init(_lua, item, data, item.index, item.column, item.row);
			}
		}

		void IItemAction.OnRemove(ISelectableItem item, object data)
		{
			if (_on_remove != null) {
				_on_remove(_lua, item, data, item.index, item.column, item.row);
			}
		}

		/// <summary>
		/// Returning true tells SelectableItemBase that Lua shows the focus state, so the base
		/// skips its own focus update.
		/// </summary>
		bool IItemAction.OnSelectChanged(ISelectableItem item, object data)
		{
			if (_on_select_change != null) {
				_on_select_change(_lua, item, data, item.selected);
				return true;
			}
			return false;
		}

		string IItemAction.GetFadeControl(ISelectableItem item, object data, CellFade_Dll.CellInOut inout)
		{
			// An empty string means no fade child, and Fade then stops at once.
			if (_get_fade_control == null)
				return string.Empty;
			return _get_fade_control(_lua, item, data, item.index, (int) inout) ;
		}

		/// <summary>
		/// The check hands Lua both the target's and the dragged item's tables, so the dragged item
		/// must also use a LuaItemAction. Any exception is logged and the drop is refused.
		/// </summary>
		bool IItemAction.IsDropAcceptable(ISelectableItem item, DragData d)
		{
			if (_lua != null) {
				try {
					var dragItem = d.item;
					if (dragItem == null) return false;
					var _ito = dragItem.itemAction as LuaItemAction;
					return _ito != null && _is_droppable(_lua, item, item.data, _ito._lua, dragItem.data);
				} catch (System.Exception e)
				{
					GlobalLogger.Error(e);
				}
				
			}

			return false;
		}

		void IItemAction.OnDrop(ISelectableItem item, string n, DragData dropper, DropStatus st)
		{
			if (_on_drop != null) {
				_on_drop(_lua, item, item.data, item.index, dropper.item, dropper.data, (int) st);
			}
		}

		void IItemAction.OnDrag(ISelectableItem item, string n, DragData dropper)
		{
			// Only the Start phase records the source item and its data on the drag data and
			// notifies Lua; later phases do nothing here.
			if (dropper.status == DragStatus.Start) {
				dropper.data = item.data;
				dropper.item = item;

				if (_on_drag != null) {
					_on_drag(_lua, item, item.data, item.index, (int) dropper.status);
				}
			}
		}


		/// <summary>
		/// The field is cleared before disposing, so a second call finds null and does not dispose
		/// the table twice.
		/// </summary>
		private void destory_lua()
		{
			var lua = _lua;
			_lua = null;

			if (lua == null || !_disposable) {
			}
			else {
				try
				{
					lua.Dispose();
				}
				catch (System.Exception e)
				{
					GlobalLogger.Error(e);
				}
			}
		}

		/// <summary>
		/// An error while releasing the table is logged, and the finally block still drops the
		/// delegate references.
		/// </summary>
		public void Dispose()
		{
			try {
				destory_lua();
			} catch (System.Exception e)
			{
				GlobalLogger.Error(e);
			}
			finally
			{
				_on_init = null;
				_on_draw = null;
				_on_remove = null;

				_on_drag = null;
				_on_click = null;
				_on_select_change = null;
				_on_drag = null;
				_on_drop = null;
				_is_droppable = null;
				_get_fade_control = null;
			}
		}

		private readonly bool _disposable;
		private LuaTable _lua;

	}
}
