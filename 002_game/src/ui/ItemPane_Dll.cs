/*
 * A Unity grid list pane that turns a data list into item views made by a factory, keeps them in
 * renderHash keyed by the data object, and shows only the items the layout reports as visible.
 * SetList stores the data, settles the selection, drops views whose data left the list and marks
 * Data invalid; the real work happens later in Draw. Draw runs the Style, Size, Data, Visible and
 * Select passes in that order, and each pass marks the later ones. An item click updates the
 * selection, then goes to _itemEvent listeners and to the nearest IDataPane above the parent
 * transform.
 */
using pure.ui;
using pure.utils.task;
using pure.database.structure;
using pure.utils.memory;
using pure.lua;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.utils.events.simple;
using XLua;
using UnityEngine.UI;

namespace game.ui {

	[LuaCallCSharp]
	public abstract class ItemPane_Dll : ItemPaneCore, IDataPane {
		/// <summary>
		/// Serialized skin index; the skinIndex setter stores any value without checking it against
		/// _skinList.
		/// </summary>
		[SerializeField]
		private int _skinIndex = 0;

		/// <summary>
		/// GetInstantiatePrefabs returns this same array instance.
		/// </summary>
		[SerializeField]
		private GameObject[] _skinList = new GameObject[0];

        [BlackList]
        public int skinCount { get {
                return _skinList != null ? _skinList.Length : 0;
            } }

        [BlackList]
        public GameObject GetSkinAt(int index) {
            // A null list or an out-of-range index gives null instead of throwing.
            if (_skinList != null && index >= 0 && index < _skinList.Length) {
                return _skinList[index];
            } return null;
        }

        [BlackList]
        public int skinIndex {
            get {
                return _skinIndex;
            }
            set {
                _skinIndex = value;
            }
        }
        	
		private IGridFactory _factory;
		/// <summary>
		/// Fallback factory, used by ensure_factory and by set_factory(null), so _factory is
		/// non-null once OnEnable has run.
		/// </summary>
		private IGridFactory _demoFactory = new GridFactory_Nothing ();
		private GridLayoutCore _layout;

		[NonSerialized]
		private SimpleEvent<string,ListEvent> _itemEvent = new SimpleEvent<string,ListEvent> ();

		protected override void OnEnable(){
			base.OnEnable ();
			//rebuild the layout
			if (! _layout)	
				_layout = GetComponent<GridLayoutCore> ();
			// Draw uses _factory without a null check, so a factory must be in place before the
			// first draw.
			ensure_factory ();
		}

		private void ensure_factory() {
			if (_factory == null) {
				_demoFactory.pane = this;
				_factory = _demoFactory;
			}
		}

        [BlackList]
        public void SetList(IList<object> value) {
			// Null becomes the shared empty buffer, so the Count checks below and in the render
			// passes still work.
			value = value ?? ZeroBuffer<object>.Buffer;
			this.SetDataList (value);
			//reset the selection
			if (this.dataProvider.Count > 0) {
				//泛从数据删除 -导致选择的项目变化
				reset_selection ();
				//不需要重新绘制 某个对象发生 可见性 item 变化时 UI绘制里面会处理
			} else {
				// With no data the selection is cleared outright and the change event always
				// fires, whereas reset_selection fires it only when ResetSelection reports a
				// change.
				ClearSelection ();

				Invalidate (InvalidateType.Select);

				this.InvokeSelectionChangeEvent ();
			}

			// This runs after SetDataList so GetDataIndex sees the new list: views whose data is
			// gone are destroyed, and the rest are marked dirty for re-layout.
			clear_item_list ();

			//因为Data 列表发生了改变
			Invalidate (InvalidateType.Data);
		}

		public  void SetList(LuaTable value){
            // The table is cast to object[], which serves as an IList<object>; a null table ends
            // up as the empty buffer.
            SetList(value?.Cast<object[]>());
        }
		
		protected override void Draw () {
		
			//make sure thefactory is setpane or the factory changed back to demo 
			_factory.pane =this;
			
			// Without a GridLayoutCore on this object, none of the passes below run.
			if (! _layout)
				return;
			
			if (IsInvalidate (InvalidateType.Style)) {
				
				//do not use the sizeDelta as it may not the viewport rect
				DrawStyle ();
				
				
				// A style change also marks size, selection and data, so the later checks in this
				// same call redraw them.
				Invalidate (InvalidateType.Size, false);
				
				Invalidate(InvalidateType.Select,false);
				//item created need to be relayout
				Invalidate (InvalidateType.Data, false);
			}
			if (IsInvalidate (InvalidateType.Size)) {
				DrawLayout ();
				Invalidate (InvalidateType.Visible, false);
				Invalidate (InvalidateType.Data, false);
			}
			
			// The data pass only builds and refreshes visible views, then marks Visible so the
			// next pass attaches and detaches them.
			if (IsInvalidate (InvalidateType.Data)) {
				_layout.SetDirty ();
				render_datas ();
				//update item visibility by scrollrect setlayout event
				Invalidate (InvalidateType.Visible, false);
			}
			
			// only update,do not draw item view content 
			if (IsInvalidate (InvalidateType.Visible)) {
				//update the object visiblility 
				update_render_status ();
			}
			
			if (IsInvalidate (InvalidateType.Select)) {
				
				UpdateSelection ();
			}
		}
		//selectindex or selectdata could be changed
		private void reset_selection() {
			// A null selection counts as unchanged, so no event fires.
			bool changed = this.selection != null ? this.selection.ResetSelection (this.dataProvider) : false;
			if (changed) {
				//refresh in frame drwa
				Invalidate(InvalidateType.Select);
				this.InvokeSelectionChangeEvent ();
			}
		}
		
		private void render_datas() {
			bool hasRect;
			Rect shotRect;
			hasRect = CalcViewportRect (out shotRect);
			
			for (int i = 0, imax = dataProvider.Count; i < imax; i++) {
				// Hidden indices get no view here; a view is created only when its item scrolls
				// into view.
				if (_layout.CalcItemVisible (dataProvider [i], i,shotRect,hasRect)) {
					render_item (dataProvider [i], i);
				}
			}
		}

		private void update_render_status() {
			bool hasRect;
			Rect shotRect;
			hasRect = CalcViewportRect (out shotRect);
			
			ISelectableItem item;
			
			for (int i = 0, imax = dataProvider.Count; i < imax; i++) {
				
				// Visible items are rendered, creating the view if needed, and then attached.
				// Hidden items that already have a view are detached with RemoveFromParent(false)
				// and stay in renderHash for reuse.
				if (_layout.CalcItemVisible (dataProvider [i], i,shotRect,hasRect)) {
					item = render_item (dataProvider [i], i);
					if (item != null) {
						item.AddToParent(this.rectTransform);
					}
				} else if(renderHash.TryGetValue(dataProvider[i],out item)){
					item.RemoveFromParent (false);
				}
				
			}
		}

		private ISelectableItem render_item(object data,int index) {
			ISelectableItem item;
			
			// A cached view is refreshed only when dirty, which clear_item_list sets after a list
			// change. The refresh covers its index, grid cell, selectability, selection state,
			// parent and position. A clean cached view is returned as it is.
			if (! renderHash.TryGetValue (data,out item)) {
				item = create_and_render_item (data,index);
				item.DrawNow ();
			//this one could be changed as the layout has been modifyed
			} else if (item.isDirty) {
				item.index = index;
				_layout.CalcColumnRow (item, index);
				item.selectable = selectable || allowMultipleSelecton;
				item.selected = selection.isSelected(data);
				item.AddToParent (this.rectTransform);
				
				_layout.Position (item);
				item.DrawNow ();
			}
			
			return item;
		}
		
		private ISelectableItem create_and_render_item(object data,int at) {
			ISelectableItem item = create_item (data, at);

			item.AddToParent (this.rectTransform);
			_layout.Position (item);
			return item;
		}

		private ISelectableItem create_item(object data, int at) {
			ISelectableItem item;
			// An existing view is returned, so CreateItem cannot make a second view for the same
			// data.
			if (renderHash.TryGetValue (data, out item)) {
				return item;
			}
			item = _factory.CreateInstance (data,at);
			if (item == null) {
				// A factory that returns null stops rendering with an exception.
				throw new Exception (" no Type or Factory  found to create the item");
			}
			item.index = at;
			_layout.CalcColumnRow (item, at);
			
			item.data = data;
			item.selectable = selectable || allowMultipleSelecton;
			
			item.eventHandler.AddListener(item_interactive_handler);
            // If Add fails, the error is rethrown wrapped with this pane's full path and the key;
            // a LuaTable key is first passed to the Lua Logger module's detail function.
            try {
                renderHash.Add(data, item);
            }catch(Exception e) {
                if (data is LuaTable) {
					LuaManager.Require<LuaTable>("Logger").Get<LuaFunction>("detail").Call(data);
				}
                string msg = string.Format("{0} key [{1}] conflit",transform.GetFullPath(), data);
                throw new Exception(msg, e);
            }
			
			return item;
		}

		protected override ISelectableItem CreateItem(object data) {
			// Entry point for the base class; the index is looked up from the current data list.
			int index = GetDataIndex (data);
			return create_item (data, index);
		}
		
		private void item_interactive_handler(ListEvent evt) {
			//just catch the click event
			int act = evt.action;
			// Only CLICK actions are handled; every other action is ignored here.
			switch (act) {
			case ListEvent.CLICK:
				on_item_click (evt);
				break;
            default:
                break;
			}
		}
		
		private void on_item_click(ListEvent evt) {
			var item = evt.item;

            // An item with null data cannot change the selection, but its click is still passed on
            // below.
            if (item.data != null) {
                //select it
                bool changed = selection != null ? selection.OnItemClick(item) : false;
                if (changed) {
                    Invalidate(InvalidateType.Select);
                    InvokeSelectionChangeEvent();
                }
            }

            invoke_clickevent (evt);
		}

		private void invoke_clickevent(ListEvent evt) {
			//handle the event 
			if (_itemEvent != null) {
				// Listeners receive this GameObject's name along with the event.
				_itemEvent.Invoke (name,evt);
			}
			var p = transform.parent;
			if (p) {
				// The search starts at the parent, so this pane is never found; the event bubbles
				// to the nearest enclosing IDataPane.
				var dataPane = p.GetComponentInParent<IDataPane> ();
                dataPane?.InvokeListEvent (evt);
			}
		}
		private void clear_item_list() {
			using(var info = new RecycleListVO<object>()) {
				var deleted = info.list;
				foreach(var p in renderHash) {
					var data = p.Key;
					var item = renderHash[data];

					var index = GetDataIndex(data);
					if(index == -1) {
						item.eventHandler.RemoveListener(item_interactive_handler);
						item.RemoveFromParent (true);
						deleted.Add(data);
					}else {
                        //标记 用于先前已经创建 但现在还没有渲染的 item
						item.MarkDirty();
					}
				}
				// Removal happens after the foreach because changing a Dictionary while
				// enumerating it throws.
				for(int i = 0;i<deleted.Count;i++) {
					renderHash.Remove(deleted[i]);
				}
			}
		}
		void IDataPane.SetFactory(IGridFactory val) {
            set_factory(val);
		}
		private void set_factory(IGridFactory val) {
			// Setting the same factory again does nothing. Passing null while the fallback is
			// already active still continues, so the list is cleared and rebuilt with the
			// fallback.
			if (object.Equals (val, _factory ))
				return;
			
			_factory = (val != null) ? val : _demoFactory;
				
			// The data is emptied first, which clears the selection and destroys views whose data
			// is no longer listed.
			this.SetList(ZeroBuffer<object>.Buffer);
			_factory.pane = this;
			
			// Any views the old factory made are destroyed here, even if they were still in
			// renderHash.
			foreach (var item in renderHash)
				item.Value.RemoveFromParent (true);
			renderHash.Clear ();
			
			Invalidate (InvalidateType.Data);
		}
		
		void IDataPane.InvokeListEvent(ListEvent evt) {
			this.invoke_clickevent (evt);
		}

		public GameObject[] GetInstantiatePrefabs()
		{
			return _skinList;
		}

		public void AddListener(Action<string,ListEvent> action)
		{
			//wait for the item list evt
			_itemEvent.AddListener (action);
		}

		public void RemoveListener(Action<string,ListEvent> action)
		{
			_itemEvent.RemoveListener (action);
		}

		public override void RemoveAllListeners ()
		{
			base.RemoveAllListeners ();
			_itemEvent.RemoveAllListeners ();
		}
		
		public override void AddListener (LuaFunction call)
		{	
			this._itemEvent.AddListener(call.Cast<Action<string,ListEvent>>());
		}
		
		public override void RemoveListener (LuaFunction call)
		{
			this._itemEvent.RemoveListener (call.Cast<Action<string,ListEvent>>());
		}
		
		void IValueField<object>.SetValue (object val)
		{
			// Through IValueField, the pane's value is its selectedData.
			this.selectedData = val;
		}
		
		object IValueField<object>.GetValue ()
		{
			return  this.selectedData;
		}
	}

	/// <summary>
	/// Event payload passed to _itemEvent listeners and to enclosing IDataPanes; only action is
	/// read here, to detect CLICK.
	/// </summary>
	[LuaCallCSharp]
	public class ListEvent {
		/// <summary>The action value of a click.</summary>
		public const int CLICK = 0;
		public int action;
		public ISelectableItem item;
		public object data;
		public int index;
		public int column;
		public int row;
	}
}
