/*
 * Holds a list pane's selected data objects in one ordered list, whose last entry is the
 * single-selection value. In single mode each new pick replaces the list; in multiple mode each
 * pick toggles whether the object is in it. UpdateStatus trims the list when the mode flags
 * change. ResetSelection drops entries that a new data source no longer holds.
 */
using System.Collections.Generic;
using pure.database.structure;
using pure.ui;
using pure.utils.task;

namespace game.ui
{
    public class DataSelection
    {
        internal bool selectable;
        internal bool allowMultipleSelection;

        internal int GetSelectionIndex(DataProvider source)
        {
            if (_selection.Count == 0 || source == null || source.Count == 0)
            {
                return -1;
            }

            // Uses the last entry, which in single mode is the only one.
            return source.GetDataIndex(_selection[_selection.Count - 1]); //仅单选必备
        }

        internal void SetSelectionIndex(DataProvider source, int value)
        {
            // The selection is cleared first, so an out-of-range index or a null source leaves
            // nothing selected.
            ClearSelection();
            if (value >= 0 && source != null && value < source.Count)
            {
                _selection.Add(source[value]);
            }
        }

        private List<object> _selection = new List<object>();

        public object selectedData
        {
            get { return _selection.Count == 0 ? null : _selection[_selection.Count - 1]; }

            set
            {
                if (value == null)
                {
                    ClearSelection();
                }
                else if (allowMultipleSelection)
                {
                    // This toggles: with [a, b] selected, setting a leaves [b], and the getter
                    // then returns b.
                    if (_selection.Contains(value))
                        _selection.Remove(value);
                    else
                        _selection.Add(value);
                }
                else
                {
                    ClearSelection();
                    _selection.Add(value);
                }
            }
        }

        internal object[] selectedDatas => _selection.ToArray();

        internal bool isSelected(object data)
        {
            return _selection.Contains(data);
        }

        internal int Length => _selection.Count;

        internal bool ResetSelection(DataProvider source)
        {
            //剔除Selection中的无效引用
            var checker = new checker {set = source};
            // Returns true when any entry was removed, which tells the caller the selection
            // changed.
            var removedCt = ArrayUtils.RemoveOn(_selection, checker);
            return removedCt > 0;
        }

        internal bool OnItemClick(ISelectableItem item)
        {
            if (!item.selectable) return false;
            object data = item.data;
            // In multiple mode this also sets the item's selected flag; in single mode the flag is
            // not touched here.
            if (allowMultipleSelection)
            {
                //如果已经被选中，则取消选中
                if (_selection.Contains(data))
                {
                    _selection.Remove(data);
                    item.selected = false;
                    return true;
                }
                else
                {
                    _selection.Add(data);
                    item.selected = true;
                    return true;
                }
            }
            else
            {
                // Clicking the object that is already selected, or any item while selection is
                // off, reports no change.
                if (!selectable || selectedData == data) return false;
                ClearSelection();
                _selection.Add(data);
                return true;
            }
        }

        internal void UpdateStatus(UICore comp)
        {
            if (!selectable)
            {
                if (_selection.Count > 0)
                {
                    _selection.Clear();
                    // comp may be null, as it is when called from OnEnable; the selection is then
                    // trimmed without invalidating.
                    if (comp != null) comp.Invalidate(InvalidateType.Select);
                }
            }
            else if (!allowMultipleSelection)
            {
                if (_selection.Count > 1)
                {
                    // Keeps the earliest entry: [a, b, c] becomes [a], even though selectedData
                    // returned c before the trim.
                    _selection.RemoveRange(1, _selection.Count - 1);
                    if (comp != null) comp.Invalidate(InvalidateType.Select);
                }
            }
        }

        struct checker : ArrayUtils.ICheck<object>
        {
            internal DataProvider set;

            public bool Check(object v)
            {
                // Marks for removal any entry that the new source does not contain.
                return !set.Contains(v);
            }
        }

        internal void ClearSelection()
        {
            _selection.Clear();
        }
    }
}
