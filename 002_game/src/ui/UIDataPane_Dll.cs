/*
 * Shows a data list as a grid of item renderers, creating renderers only for entries the layout
 * reports as visible. Renderers are cached in renderHash, keyed by their data object, and reused,
 * moved or detached as the list or the scroll position changes. Work is queued as invalidation
 * flags and carried out in a fixed order in Draw. Item clicks update the selection and are then
 * sent to this pane's own listeners and to an enclosing IDataPane. An optional pager control and
 * the scroll position keep each other in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pure.ui;
using pure.utils.task;
using pure.utils.events.simple;
using pure.utils.memory;
using pure.utils.debug;
using pure.database.structure;
using XLua;
using System.Linq;

namespace game.ui
{
	/// <summary>
	/// 表格项渲染的快速具体实现 ， 渲染项类型一致
	/// GridFactory version 2.0.0
	/// </summary>
	[LuaCallCSharp]
	public abstract class UIDataPane_Dll :BaseDataPane, IDataPane, IValueField<object>, IPreInstantiatable
	{
		#region "数据"
		[SerializeField]
		int _skinIndex;
		[SerializeField]
		GameObject[] _skinList = new GameObject[0];

		/// <summary>
		/// 皮肤列表定长
		/// </summary>
		public int skinCount
		{
			get { return (_skinList != null) ? _skinList.Length : 0; }
		}
		/// <summary>
		/// Returns null for an index outside the list.
		/// </summary>
		public UnityEngine.GameObject GetSkinAt(int index)
		{
			if (_skinList != null && index >= 0 && index < _skinList.Length)
				return _skinList[index];
			return null;
		}
		public int skinIndex { get { return _skinIndex; } set { _skinIndex = value; } }

		[NonSerialized]
		Vector2 _contentSize = Vector2.zero;


		[NonSerialized]
		SimpleEvent<string, ListEvent> _itemEvent = new SimpleEvent<string, ListEvent>();

		[SerializeField]
		GridLayoutCore _layout;

		[BlackList]
		[SerializeField]
		public UICore controlObj;

		ISelectableContainer _pager;

		IGridFactory _factory;
		/// <summary>
		/// Placeholder used whenever no factory is assigned, so _factory is not null once OnEnable
		/// has run.
		/// </summary>
		IGridFactory _demoFactory = new GridFactory_Nothing();
		/// <summary>
		/// Receives the first visible index and the number of visible items after each scroll pass.
		/// </summary>
		public Action<int, int> onScroll;
		#endregion

		protected override void OnEnable()
		{
			base.OnEnable();


			// Paging is active only when controlObj is an ISelectableContainer; OnDisable detaches
			// the listener.
			_pager = controlObj as ISelectableContainer;
			if (_pager != null)
				_pager.AddListener(on_pager_changed);

			// 这里通过内核逻辑 有个组件不存在的可能
			if (!_layout)
				_layout = GetComponent<GridLayoutCore>();

			ensure_factory();
		}

		private void ensure_factory()
		{
			/// 开发时预设没有默认设置 这里填补提示信息 展示效果
			if (_factory == null)
			{
				_demoFactory.pane = this;
				_factory = _demoFactory;
			}
		}

		/// <summary>
		/// 设置绑定列表数据源
		/// </summary>
		[BlackList]
		public void SetList(IList<object> value)
		{
			// A null list is replaced by a shared empty buffer, so every step below sees a list.
			value = value ?? ZeroBuffer<object>.Buffer;

			SetDataList(value);

			// A non-empty list keeps the current selection where it still applies; an empty list
			// clears it and always raises the change event.
			if (dataProvider.Count > 0)
			{
				reset_selection();
			}
			else
			{
				ClearSelection();
				Invalidate(InvalidateType.Select);
				InvokeSelectionChangeEvent();
			}
			_layout.SetDirty();
			// Runs after SetDataList, so renderers are matched against the new list's indices.
			clear_item_list();
			Invalidate(InvalidateType.Data);
		}
		public void SetList(LuaTable value)
		{
			// A null table passes null on, which becomes the empty list.
			SetList(value?.Cast<object[]>());
		}

		/// <summary>
		/// 如果选择对象不在当前数据列表中，重置选择
		/// </summary>
		private void reset_selection()
		{
			// The change event fires only when ResetSelection reports that the selection changed.
			bool resetted = selection != null && selection.ResetSelection(dataProvider);
			if (resetted)
			{
				Invalidate(InvalidateType.Select);
				InvokeSelectionChangeEvent();
			}
		}

		protected override void Draw()
		{
			if (!_layout) return;
			if (_factory == null) return;

			// Each stage marks the later stages it affects, so one pass reaches them: Style marks
			// Size, Select and Data; Size marks Scroll and Data; Data and ScrollPreset mark
			// Scroll.
			if (IsInvalidate(InvalidateType.Style))
			{
				DrawStyle();
				Invalidate(InvalidateType.Size, false);
				Invalidate(InvalidateType.Select, false);
				Invalidate(InvalidateType.Data, false);
				_layout.SetDirty();
			}

			if (IsInvalidate(InvalidateType.Size))
			{
				DrawLayout();
				Invalidate(InvalidateType.Scroll, false);
				Invalidate(InvalidateType.Data, false);
			}

			if (IsInvalidate(InvalidateType.Data))
			{
				update_content_size();

				render_data_list();

				Invalidate(InvalidateType.Scroll, false);
			}

			if (IsInvalidate(InvalidateType.Select))
			{
				UpdateSelection();
			}

			if (IsInvalidate(InvalidateType.ScrollPreset))
			{
				DrawScrollPreset();
				Invalidate(InvalidateType.Scroll, false);
			}

			/// 用最后一刻的结果 刷新可视项等
			if (IsInvalidate(InvalidateType.Scroll))
			{
				draw_scroll();
			}
		}

		/// <summary>
		/// 渲染视图区域数据列表
		/// </summary>
		private void render_data_list()
		{
			// Draws visible entries; entries that are hidden but still cached are only
			// repositioned here and are detached later by draw_scroll.
			Rect viewport;
			bool disableClip = CalcViewportRect(out viewport);
			for (int i = 0, imax = dataProvider.Count; i < imax; ++i)
			{
				var data = dataProvider[i];
				if (_layout.CalcItemVisible(data, i, viewport, disableClip))
				{
					render_item(data, i);
				}
				else
				{
					ISelectableItem item;

					if (renderHash.TryGetValue(data, out item))
					{
						_layout.Position(item);
					}
				}
			}
		}

		private void update_content_size()
		{
			Rect viewport;
			bool disableClip = CalcViewportRect(out viewport);
			// The content rect must match the layout before the clip rect recomputes its scroll
			// range.
			_layout.CalcContentSize(viewport, disableClip, ref _contentSize);
			content.sizeDelta = _contentSize;
			if (clipRect)
			{
				clipRect.SetLayoutHorizontal();
				clipRect.SetLayoutVertical();
			}
		}

		/// <summary>
		/// Attaches renderers for visible entries and detaches hidden ones, then refreshes depth
		/// and reports the visible range.
		/// </summary>
		private void draw_scroll()
		{
			using (RecycleListVO<ISelectableItem> cache = new RecycleListVO<ISelectableItem>())
			{
				Rect viewport;
				bool disableClip = CalcViewportRect(out viewport); ;
				List<ISelectableItem> q = cache.list;
				var dep = _layout.depthSensitive;
				// 这个值用于scroll调整position 使用
				int minVisibleIndex = 10000000;
				int visibleCount = 0;
				for (int i = 0, imax = dataProvider.Count; i < imax; ++i)
				{
					ISelectableItem item;
					var data = dataProvider[i];
					if (_layout.CalcItemVisible(data, i, viewport, disableClip))
					{
						item = render_item(data, i);
						if (dep) q.Add(item);
						if (i < minVisibleIndex)
							minVisibleIndex = i;
						++visibleCount;
					}
					else if (renderHash.TryGetValue(data, out item))
					{
						item.RemoveFromParent(false);
						// Marking the renderer dirty makes render_item re-attach and reposition it
						// when it comes back into view.
						item.MarkDirty();
					}
				}

				// 根据实际渲染值更新深度是因为 这个显示区域有些范围可能不会刷新绘制
				// 因为可视列表没有这个范围的数据
				if (_layout.depthSensitive)
					_layout.UpdateDepth(q);

				onScroll?.Invoke(minVisibleIndex, visibleCount);
			}
		}


		/// <summary>
		/// 处理渲染项
		/// </summary>
		ISelectableItem render_item(object data, int index)
		{
			// A new entry gets a renderer from the factory; a cached dirty one has its index,
			// cell, selection state and parent restored; a clean cached one is left as it is.
			ISelectableItem item;
			if (!renderHash.TryGetValue(data, out item))
			{
				item = create_and_render_item(data);
				item.DrawNow();
			}
			else if (item.isDirty)
			{
				item.index = index;
				_layout.CalcColumnRow(item, index);
				// Items are selectable when either single or multiple selection is on.
				item.selectable = selectable || allowMultipleSelecton;
				item.selected = selection.isSelected(data);
				item.AddToParent(content);
				_layout.Position(item);
				item.DrawNow();
			}
			// 上述条件类似QTable 使用了lod 使用i自定义布局公式时 应该考虑区分此种lod相关事件Bug
			// 把这个判断注释后进入游戏 在进入自造船界面 就知道事件bug了
			if (_layout.forceReposition)
				_layout.Position(item);

			return item;
		}

		ISelectableItem create_and_render_item(object data)
		{
			var item = CreateItem(data);
			item.layerPolicy = _layout.layerPolicy;
			item.selected = selection.isSelected(data);
			item.AddToParent(content);
			_layout.Position(item);
			return item;
		}

		/// <summary>
		/// Throws when the factory returns nothing; each new renderer is registered under its data
		/// object and given the click listener that clear_item_list later removes.
		/// </summary>
		protected override ISelectableItem CreateItem(object data)
		{
			var index = GetDataIndex(data);
			ISelectableItem ret = null;
			if (_factory != null)
			{
				ret = _factory.CreateInstance(data, index);
				ret.layerPolicy = _layout.layerPolicy;
			}
			if (ret == null)
				throw new UnityException(" no Type or Factory  found to create the item");

			ret.index = index;
			_layout.CalcColumnRow(ret, index);

			ret.data = data;
			ret.selectable = selectable || allowMultipleSelecton;
			ret.eventHandler.AddListener(item_interactive_handler);

			renderHash.Add(data, ret);
			return ret;
		}
		/// <summary>
		/// 处理渲染项事件
		/// </summary>
		private void item_interactive_handler(ListEvent evt)
		{
			var action = evt.action;
			switch (action)
			{
				case ListEvent.CLICK:
					on_item_click(evt);
					break;
			}
		}
		/// <summary>
		/// The selection changes only for items that carry data, but the click event is sent in
		/// every case.
		/// </summary>
		private void on_item_click(ListEvent evt)
		{
			var item = evt.item;
			if (item.data != null)
			{
				bool selectionChanged = selection != null && selection.OnItemClick(item);
				if (selectionChanged)
				{
					Invalidate(InvalidateType.Select);
					InvokeSelectionChangeEvent();
				}
			}

			invoke_clickevent(evt);
		}

		private void invoke_clickevent(ListEvent evt)
		{
			// 自己的Lua 绑定
			if (_itemEvent != null)
			{
				_itemEvent.Invoke(name, evt);
			}

			// 父框架带有绑定 给父框架发射事件 主要为兼容历史数据库方法组织而做
			Transform pnode = transform.parent;
			if (pnode)
			{
				var pane = pnode.GetComponentInParent<IDataPane>();
				if (pane != null)
				{
					pane.InvokeListEvent(evt);
				}
			}
		}


		/// <summary>
		/// LuaTable可以直接插入lua闭包函数 作为回调函数
		/// </summary>
		public void FadeList(LuaFunction call)
		{
			do_fadeout(CellFade_Dll.CellInOut.Out, call);
		}
		/// <summary>
		/// LuaTable可以直接插入lua闭包函数 作为回调函数
		/// </summary>
		public void FadeList(int inOut, LuaFunction call)
		{
			do_fadeout((CellFade_Dll.CellInOut)inOut, call);
		}

		/// <summary>
		/// Without a GridFadeBase component nothing happens and the Lua callback is never called.
		/// </summary>
		private void do_fadeout(CellFade_Dll.CellInOut inout, LuaFunction call)
		{
			var hook = GetComponent<GridFadeBase>();
			if (hook)
				hook.Fade(this, inout, call.Cast<System.Action>());
		}

		void IDataPane.SetFactory(IGridFactory val)
		{
			internal_set_factory(val);
		}

		/// <summary>
		/// Setting the current factory again does nothing; otherwise every cached renderer is
		/// removed and the map emptied, so the next Data pass builds them all with the new factory.
		/// </summary>
		private void internal_set_factory(IGridFactory val)
		{
			if (object.Equals(val, _factory))
				return;
			// 开发时候允许没有工厂
			_factory = val??_demoFactory;
			_factory.pane = this;
			foreach (var item in renderHash)
			{
				item.Value.RemoveFromParent(true);
			}
			renderHash.Clear();
			Invalidate(InvalidateType.Data);
		}


		void IDataPane.InvokeListEvent(ListEvent evt)
		{
			invoke_clickevent(evt);
		}


		/// <summary>
		/// 获得可以实例化的预设列表
		/// </summary>
		public GameObject[] GetInstantiatePrefabs()
		{
			using (var cache = new RecycleListVO<UnityEngine.GameObject>())
			{
				var list = cache.list;
				list.AddRange(_skinList);
				list.Add(prefab);
				return list.ToArray();
			}
		}


		void clear_item_list()
		{
			// The keys are copied first because entries are removed while the loop runs.
			var keys = renderHash.Keys.ToArray();
			for (int i = 0, len = keys.Length; i < len; i++)
			{
				var k = keys[i];
				var renderItem = renderHash[k];
				var index = GetDataIndex(k);
				// Renderers whose data left the list are unhooked and removed; those that remain
				// get their new index and cell and are marked dirty for the next draw.
				if (index == -1)
				{
					renderItem.eventHandler.RemoveListener(item_interactive_handler);
					renderItem.RemoveFromParent(true);
					renderHash.Remove(k);
				}
				else
				{
					renderItem.index = index;
					_layout.CalcColumnRow(renderItem, index);
					renderItem.MarkDirty();
				}
			}
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			_itemEvent.RemoveAllListeners();
		}
		public void AddListener(System.Action<string, ListEvent> action)
		{
			_itemEvent.AddListener(action);
		}

		public void RemoveListener(System.Action<string, ListEvent> action)
		{
			_itemEvent.RemoveListener(action);
		}

		public override void AddListener(LuaFunction call)
		{
			_itemEvent.AddListener(call.Cast<System.Action<string, ListEvent>>());
		}

		public override void RemoveListener(LuaFunction call)
		{
			_itemEvent.RemoveListener(call.Cast<System.Action<string, ListEvent>>());
		}

		protected override void OnScrollChanged(Vector2 scroll)
		{
			base.OnScrollChanged(scroll);
			if (_pager != null)
			{
				int oldIndex = _pager.selectedIndex;
				int newIndex = 0;
				// When both axes scroll, the vertical result wins.
				if (clipRect.horizontal)
					newIndex = (int)((_pager.length) * (scrollPosition.x - 0.001));
				if (clipRect.vertical)
					newIndex = (int)((_pager.length) * (scrollPosition.y - 0.001));
				if (newIndex >= 0 && newIndex < _pager.length)
				{
					if (oldIndex != newIndex)
						_pager.selectedIndex = newIndex;
				}
			}
		}

		private void on_pager_changed(string n)
		{
			// Needs at least two pages, since the mapping divides by length minus one: page 2 of 5
			// gives position 0.5.
			if (_pager == null || _pager.length < 2) return;
			float normPosition = (float)(_pager.selectedIndex) / (float)(_pager.length - 1);
			if (clipRect)
			{
				Vector2 normPosition2 = default(Vector2);
				if (clipRect.horizontal)
				{
					normPosition2[0] = clipRect.horizontalNormalizedPosition = normPosition;
				}
				if (clipRect.vertical)
				{
					normPosition2[1] = clipRect.verticalNormalizedPosition = normPosition;
				}
				// Calls the base method so the override's pager update does not run again.
				base.OnScrollChanged(normPosition2);
			}
		}
		public void ScrollTo(object data)
		{
			ScrollToIndex(dataProvider.GetDataIndex(data));
		}

		public void ScrollToIndex(int index)
		{
			// Any index outside the list is ignored.
			if (index < 0 || index >= dataProvider.Count) return;
			if (clipRect)
			{
				Rect viewport;
				var disableClip = CalcViewportRect(out viewport);
				// The content size is recalculated first so the scroll value is based on the
				// current layout.
				_layout.CalcContentSize(viewport, disableClip, ref _contentSize);
				var p = _layout.CalcItemPos(index);
				Vector2 pos = default(Vector2);
				// Maps the item's position into a 0–1 scroll value over the scrollable length; if
				// the content is no larger than the viewport the divisor is zero or negative. Item y
				// runs down from 0 while the scroll value counts from the bottom.
				if (clipRect.horizontal) pos[0] = p.x / (_contentSize.x - viewport.width);
				// Content 1000 high in a 400 viewport with an item at y -300 gives 1 + (-300 /
				// 600) = 0.5.
				if (clipRect.vertical) pos[1] = 1 + p.y / (_contentSize.y - viewport.height);
				base.OnScrollChanged(pos);
				// The next Draw applies the preset and then runs the scroll pass.
				Invalidate(InvalidateType.ScrollPreset);
			}
		}
		void IValueField<object>.SetValue(object val)
		{
			selectedData = val;
		}

		object IValueField<object>.GetValue()
		{
			return selectedData;
		}

		protected override void OnDisable()
		{
			if (_pager != null)
			{
				_pager.RemoveListener(on_pager_changed);
				_pager = null;
			}
			base.OnDisable();
		}
	}
}
