/*
 * Keeps a list of reference data, a selection over it and a map from each data item to the view
 * item that renders it, all on top of the scroll pane's redraw cycle. Data and selection changes
 * go through Invalidate. DrawStyle and ClearChildren dispose every view item and empty the map
 * before the base redraw runs. The selectable and multi-selection flags are copied into the
 * selection model on enable and whenever they change, and selection-change listeners receive the
 * component's name.
 */
using System.Collections.Generic;
using pure.ui;
using pure.utils.debug;
using pure.utils.events;
using pure.utils.events.simple;
using pure.database.structure;
using UnityEngine;
using XLua;
using System;
using pure.utils;
using pure.utils.memory;
using pure.utils.task;

namespace game.ui
{
    /// <summary>
    /// 展示利用列表型数据生成子项数据的几个属性：
    /// 1. 对象池(常用来生成子项)
    /// 2. selectable 是否可以选择
    /// 3. renderHash 渲染的子项的一个引用数据到呈现对象的映射
    /// </summary>
    public abstract class BaseDataPane : BaseScrollPane,IEventDispatcher<string>
    {
        [SerializeField] private bool _allowMultipleSelection;
        protected DataSelection selection { get { return _selection; } }
        protected DataProvider dataProvider { get { return _dataProvider; } }

        public int length { get { return dataProvider.Count; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Inspector values are pushed into the selection model on every enable, because the
            // property setters only sync when the value differs.
            _selection.allowMultipleSelection = _allowMultipleSelection;
            _selection.selectable = selectable;
            _selection.UpdateStatus(null);
        }

        
        public int selectedIndex
        {
            // The selection resolves the index against the current data list; -1 when there is no
            // selection model.
            get { return _selection != null ? _selection.GetSelectionIndex(dataProvider) : -1; }
            set
            {
                if (_selection != null)
                {
                    _selection.SetSelectionIndex(dataProvider, value);
                    Invalidate(InvalidateType.Select);
                }
            }
        }
        
        

        public object selectedData
        {
            get { return _selection != null ? _selection.selectedData : null; }
            set
            {
                if (_selection == null) return;
                // Reference comparison: assigning the object that is already selected returns
                // without invalidating.
                if (selectedData == value) return;
                _selection.selectedData = value;
                Invalidate(InvalidateType.Select);
            }
        }
        /// <summary>
        /// Without a selection model a shared empty buffer is returned instead of null.
        /// </summary>
        public object[] selectedDatas { get { return _selection != null ? _selection.selectedDatas : ZeroBuffer<object>.Buffer; } }

        protected void ClearSelection()
        {
            if (_selection != null) _selection.ClearSelection();
        }
        public object GetDataAt(int index)
        {
            object referenceData = GetReferenceDataAt(index);
            // ReferenceNull entries in the data list are reported to callers as null, while
            // GetReferenceDataAt keeps the marker.
            return referenceData is ReferenceNull ? null : referenceData;
        }
        protected object GetReferenceDataAt(int index)
        {
            // Out-of-range indexes, negatives included, yield null rather than throwing.
            if (dataProvider != null && index >= 0 && index < dataProvider.Count)
            {
                return dataProvider[index];
            }
            return null;
        }
        public bool isSelected(object data)
        {
            return _selection != null && _selection.isSelected(data);
        }
        public bool Contains(object data)
        {
            return dataProvider != null && dataProvider.Contains(data);
        }

        protected abstract ISelectableItem CreateItem(object data);
        public virtual ISelectableItem DataToItem(object data)
        {
            ISelectableItem item;
            // The map is keyed by reference data, so an item already rendered for this data is
            // reused. On a miss CreateItem builds one, and this method does not store it in
            // renderHash itself.
            if (!renderHash.TryGetValue(data, out item))
            {
                item = CreateItem(data);
            }
            return item;
        }
        public virtual ISelectableItem GetItemAt(int index)
        {
            object data = GetReferenceDataAt(index);
            // Null data, from an out-of-range index, gives a null item without calling CreateItem.
            return data != null ? DataToItem(data) : null;
        }
        

        protected void SetDataList(IList<object> providers)
        {
            dataProvider.SetData(providers);
            Invalidate(InvalidateType.All);
        }

        protected virtual void UpdateSelection()
        {
            if (_selection == null) return;
            // Items are updated only when selection is enabled or multiple selection is allowed;
            // otherwise their selected flags are left as they are.
            if (_selection.allowMultipleSelection || _selection.selectable)
            {
                foreach (ISelectableItem value in renderHash.Values)
                {
                    // An item that is not selectable shows as unselected even when its data is in
                    // the selection.
                    value.selected = value.selectable && _selection.isSelected(value.referenceObject);
                }
            }
        }
        #region 数据排除 rendering 的显示对象

        public ISelectableItem[] GetRenderItems()
        {
            // Only items with rendering set are collected in the pooled list; ToArray copies them
            // before the using block disposes the wrapper.
            using (RecycleListVO<ISelectableItem> listVO = new RecycleListVO<ISelectableItem>())
            {
                List<ISelectableItem> list = listVO.list;
                foreach (ISelectableItem value in renderHash.Values)
                {
                    if (value.rendering)
                    {
                        list.Add(value);
                    }
                }
                return list.ToArray();
            }
        }
        #endregion
        protected int GetDataIndex(object data)
        {
            return dataProvider.GetDataIndex(data);
        }
        protected void ClearRenderHash()
        {
            try
            {
                // An exception from any Dispose is logged and ends the loop, but the finally block
                // still empties the map.
                foreach (ISelectableItem value in renderHash.Values)
                {
                    value.Dispose();
                }
            }
            catch (Exception ex)
            {
                GlobalLogger.Error(ex);
            }
            finally
            {
                renderHash.Clear();
            }
        }
        protected override void DrawLayout()
        {
            base.DrawLayout();
            // After the base layout pass, every view item is marked dirty, whether it is rendering
            // or not.
            foreach (ISelectableItem item in renderHash.Values)
            {
                item.MarkDirty();
            }
        }
        protected override void DrawStyle()
        {
            // Existing view items are disposed before the base style redraw rebuilds the scroll
            // parts.
            ClearRenderHash();
            base.DrawStyle();
        }
        #region 事件管理
        public void AddListener(Action<string> onChanged)
        {
            if(_changeEvent != null)_changeEvent.AddListener(onChanged);
        }
        public void RemoveListener(Action<string> onChanged)
        {
            if(_changeEvent != null)_changeEvent.RemoveListener(onChanged);
        }
        public abstract void AddListener(LuaFunction call);
        public abstract void RemoveListener(LuaFunction call);

        public virtual void RemoveAllListeners()
        {
            if (_changeEvent != null) _changeEvent.RemoveAllListeners();
        }

        protected void InvokeSelectionChangeEvent()
        {
            // Listeners receive this component's name, not the selected data.
            if (_changeEvent != null) _changeEvent.Invoke(name);
        }

        #endregion
        
        protected override void ClearChildren()
        {
            ClearRenderHash();
            base.ClearChildren();
        }

        protected override void OnDestroy()
        {
            if (_changeEvent != null)
            {
                _changeEvent.RemoveAllListeners();
            }
            // With the event nulled, later AddListener, RemoveListener and invoke calls are
            // ignored.
            _changeEvent = null;
            dataProvider.SetData(null);
            base.OnDestroy();
        }

        [UnityEngine.SerializeField] private bool _selectable = true;
        public bool selectable
        {
            get { return _selectable; }
            set
            {
                if (_selectable == value) return;
                _selectable = value;
                _selection.selectable = value;
                // Unlike the null passed from OnEnable, this pane is handed to UpdateStatus here.
                _selection.UpdateStatus(this);
            }
        }

        public bool allowMultipleSelecton
        {
            get { return _allowMultipleSelection; }
            set
            {
                if (_allowMultipleSelection == value) return;
                _allowMultipleSelection = value;
                _selection.allowMultipleSelection = value;
                _selection.UpdateStatus(this);
            }
        }
        /// <summary>
        /// Keyed by the dataProvider entries, ReferenceNull markers included. It is not serialized,
        /// so it starts empty after load.
        /// </summary>
        [NonSerialized] protected Dictionary<object, ISelectableItem> renderHash = new Dictionary<object, ISelectableItem>();
        private DataSelection _selection = new DataSelection();
        private DataProvider _dataProvider = new DataProvider();
        [NonSerialized] private SimpleEvent<string> _changeEvent = new SimpleEvent<string>();
    }
}
