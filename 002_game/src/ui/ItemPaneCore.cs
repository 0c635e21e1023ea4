/*
 * Base class for panes that show a DataProvider's entries as selectable items. The selection is
 * kept in a DataSelection whose flags are kept in step with the serialized settings. A selection
 * change calls Invalidate(InvalidateType.Select) and new data calls
 * Invalidate(InvalidateType.Data), leaving the redraw to UICore and subclasses. renderHash maps
 * each data object to its rendered item so items can be reused, and every style redraw or
 * ClearChildren disposes of the items and empties it. Listeners receive this object's name when a
 * subclass calls InvokeSelectionChangeEvent.
 */
using pure.database.structure;
using pure.ui;
using pure.utils.debug;
using pure.utils.events.simple;
using pure.utils.task;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using XLua;

namespace game.ui
{
    public abstract class ItemPaneCore : UICore, IUIChangable, IEventDispatcher<string>, ILuaEvent, IValueField<int>
    {
        [SerializeField]
        private bool _selectable = true;

        [SerializeField]
        private bool _allowMultipleSelection;

        /// <summary>
        /// Created inline and never reassigned in this class, so the null checks on it below always
        /// pass here.
        /// </summary>
        private DataSelection _selection = new DataSelection();

        /// <summary>
        /// 渲染情况，用以减少多余的 item 的创建销毁
        /// </summary>
        [NonSerialized]
        protected Dictionary<object, ISelectableItem> renderHash = new Dictionary<object, ISelectableItem>();

        protected DataProvider dataProvider = new DataProvider();

        protected abstract ISelectableItem CreateItem(object data);

        private SimpleEvent<string> _changeEvent = new SimpleEvent<string>();

        public abstract void AddListener(LuaFunction call);

        public abstract void RemoveListener(LuaFunction call);

        #region 属性

        public bool selectable
        {
            get { return _selectable; }
            set
            {
                // Changing the flag trims the selection straight away: turning it off clears every
                // pick and invalidates Select.
                if (_selectable != value)
                {
                    _selectable = value;
                    _selection.selectable = value;
                    _selection.UpdateStatus(this);
                }
            }
        }

        public bool allowMultipleSelecton
        {
            get { return _allowMultipleSelection; }
            set
            {
                // Turning multiple selection off keeps only the earliest pick.
                if (_allowMultipleSelection != value)
                {
                    _allowMultipleSelection = value;
                    _selection.allowMultipleSelection = value;
                    _selection.UpdateStatus(this);
                }
            }
        }

        protected DataSelection selection => _selection;

        public int length => dataProvider.Count;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Values set in the inspector bypass the property setters, so they are copied into the
            // selection on enable; UpdateStatus gets null here, so it trims without an Invalidate.
            _selection.allowMultipleSelection = _allowMultipleSelection;
            _selection.selectable = selectable;
            _selection.UpdateStatus(null);
        }

        #endregion

        #region 单选属性

        public int selectedIndex
        {
            get { return _selection != null ? _selection.GetSelectionIndex(dataProvider) : -1; }
            set
            {
                // This always invalidates, even when the index is unchanged or out of range; an
                // out-of-range index clears the selection.
                if (_selection != null)
                {
                    _selection.SetSelectionIndex(dataProvider, value);
                    Invalidate(InvalidateType.Select);
                }
            }
        }

        public object selectedData
        {
            get { return _selection == null ? null : _selection.selectedData; }
            set
            {
                // Compared by reference; in multiple mode, setting an object that is already
                // selected removes it.
                if (_selection != null && _selection.selectedData != value)
                {
                    _selection.selectedData = value;
                    Invalidate(InvalidateType.Select);
                }
            }
        }

        #endregion

        #region 多选操作

        public object[] selectedDatas
        {
            // Returns a new array of the current picks.
            get { return _selection == null ? ZeroBuffer<object>.Buffer : _selection.selectedDatas; }
        }

        protected void ClearSelection()
        {
            if (_selection != null) _selection.ClearSelection();
        }

        #endregion

        #region 数据-Item

        public ISelectableItem DataToItem(object data)
        {
            // Reuses a rendered item when the data is already in renderHash; otherwise CreateItem
            // builds one, and this method does not add it to renderHash.
            if (!renderHash.TryGetValue(data, out var item))
            {
                item = CreateItem(data);
            }

            return item;
        }

        public ISelectableItem GetItemAt(int index)
        {
            var data = GetReferenceDataAt(index);
            return data != null ? DataToItem(data) : null;
        }

        public ISelectableItem[] GetRenderItems()
        {
            return renderHash.Values.ToArray();
        }

        public object GetDataAt(int index)
        {
            var referenceData = GetReferenceDataAt(index);
            // A stored ReferenceNull is reported as null here, while GetReferenceDataAt returns it
            // as stored.
            return referenceData is ReferenceNull ? null : referenceData;
        }

        /// <summary>
        /// 返回数据的引用
        /// </summary>
        protected object GetReferenceDataAt(int index)
        {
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

        #endregion

        protected void SetDataList(IList<object> providers)
        {
            dataProvider.SetData(providers);
            Invalidate(InvalidateType.Data);
        }

        protected void UpdateSelection()
        {
            if (_selection == null)
                return;
            // Skipped only when both flags are off.
            if (!_selection.allowMultipleSelection && !_selection.selectable)
                return;
            foreach (var item in renderHash.Values)
            {
                // Items are matched through referenceObject, and an item that cannot be selected
                // is always shown as unselected.
                item.selected = item.selectable && _selection.isSelected(item.referenceObject);
            }
        }

        protected int GetDataIndex(object data)
        {
            return dataProvider.GetDataIndex(data);
        }

        private void clear_render_hash()
        {
            // An exception from Dispose ends the loop and is logged, so the remaining items are
            // not disposed, but finally still empties the map.
            try
            {
                foreach (var item in renderHash.Values)
                {
                    item.Dispose();
                }
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }
            finally
            {
                renderHash.Clear();
            }
        }

        protected override void DrawStyle()
        {
            // A style change throws away all rendered items and child objects.
            clear_render_hash();
            ClearChildren();
        }

        #region 监听

        public void AddListener(Action<string> action)
        {
            _changeEvent.AddListener(action);
        }

        public void RemoveListener(Action<string> action)
        {
            _changeEvent.RemoveListener(action);
        }

        public virtual void RemoveAllListeners()
        {
            _changeEvent.RemoveAllListeners();
        }

        protected void InvokeSelectionChangeEvent()
        {
            _changeEvent.Invoke(name);
        }

        #endregion

        protected override void ClearChildren()
        {
            clear_render_hash();
            base.ClearChildren();
        }

        /// <summary>
        /// Marks every rendered item dirty; subclasses can add to this.
        /// </summary>
        protected virtual void DrawLayout()
        {
            foreach (var item in renderHash.Values)
            {
                item.MarkDirty();
            }
        }

        /// <summary>
        /// By default there is no clipping rectangle; panes with a viewport override this.
        /// </summary>
        protected virtual bool CalcViewportRect(out Rect clipping)
        {
            clipping = Rect.zero;
            return false;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Disabling drops the selection without an event or an invalidation.
            if (_selection != null) _selection.ClearSelection();
        }


        protected override void OnDestroy()
        {
            RemoveAllListeners();
            // On destroy, listeners are removed first and then the provider's data is released.
            dataProvider.SetData(null);
            base.OnDestroy();
        }

        /// <summary>
        /// The integer value maps to selectedIndex, so -1 clears the selection.
        /// </summary>
        public void SetValue(int val)
        {
            selectedIndex = val;
        }

        public int GetValue()
        {
            return selectedIndex;
        }
    }
}
