/*
 * Builds one tab per entry in _labels by cloning prefab under this transform, lays the tabs out
 * along one axis, and tracks which tab is selected. Setters, Restore and SetRedpoint flag Data,
 * Select or Size. Draw runs the flagged passes in a fixed order, and the Data and Select passes
 * also flag Size, because visibility and selection change positions and margins. Clicks arrive
 * from each tab's changeHandler in on_trigger, which moves the selection and notifies listeners
 * with this object's name. Layout finds tabs by child index, so the first children of this
 * transform must be the tabs in label order.
 */
using System;
using pure.refactor.attributes;
using pure.utils.events.simple;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.Events;
using pure.utils.task;

namespace pure.ui
{
    public abstract class UITabNavigagor_Dll : UICore, pure.lang.ILangElement, ISelectableContainer, IValueField<int>, IValueField<string>
    {
        /// <summary>
        /// Average shares the transform's length evenly among all labels. FixSize gives each tab
        /// tabSize and resizes view to fit them.
        /// </summary>
        public enum TabSizeMode
        {
            Average,
            FixSize
        }
        /// <summary>
        /// The edge that unselected tabs are inset from when tabs are stacked vertically, so the
        /// margin is applied along the horizontal axis.
        /// </summary>
        public enum MarginV
        {
            Left = 0,
            Right = 1
        }
        /// <summary>
        /// The edge that unselected tabs are inset from when tabs run horizontally, so the margin
        /// is applied along the vertical axis.
        /// </summary>
        public enum MarginH
        {
            Top = 0,
            Bottom = 1
        }
        public enum TabAlignment
        {
            Horizontal,
            Vertical
        }
        public enum LabelType
        {
            String,
            Image
        }

        /// <summary>
        /// Content for one tab: either text or an icon, chosen by type, plus whether its red point
        /// shows.
        /// </summary>
        [Serializable]
        public class Label
        {
            public LabelType type;

            public string text = string.Empty;

            [LangImage]
            public string icon = string.Empty;

            public bool redpoint = true;
        }

        [SerializeField] private TextStyle _textStyle = new TextStyle();


        /// <summary>
        /// Length of each tab along the layout axis, used only in FixSize mode.
        /// </summary>
        public float tabSize = 30;


        /// <summary>
        /// 当前选中项
        /// </summary>        
        [SerializeField]
        private int _selected = 0;
        [SerializeField]
        private float _interval = 0;
        [SerializeField]
        private TabAlignment _align = TabAlignment.Horizontal;

        [SerializeField] private MarginH _marginH;
        [SerializeField] private MarginV _marginV;
        /// <summary>
        /// When set, hidden tabs give up their slot so the visible ones close ranks. Otherwise a
        /// hidden tab still occupies its slot and leaves a gap.
        /// </summary>
        [SerializeField] private bool _snap;
        [SerializeField] private bool _multiLang = true;
        [SerializeField] private string _langKey = string.Empty;

        /// <summary>
        /// 布局方式
        /// </summary>
        public TabSizeMode sizeMode;

#pragma warning disable 0649
        public RectTransform view;
#pragma warning restore 0649

        /// <summary>
        /// 标签内容列表
        /// </summary>        
        [SerializeField]
        protected Label[] _labels = new[]
        {
            new Label() {type = LabelType.String, text = "Tab_0"},
            new Label() {type = LabelType.String, text = "Tab_1"},
            new Label() {type = LabelType.String, text = "Tab_2"}
        };
        /// <summary>
        /// Inset applied across the layout axis to every unselected tab, so the selected tab stands
        /// out by this amount.
        /// </summary>
        [SerializeField] private float _unselectMargin;
        /// <summary>
        /// Bit i shows tab i, and -1 sets every bit so all tabs are visible. For example, 5 (binary
        /// 101) shows tabs 0 and 2 and hides tab 1.
        /// </summary>
        [SerializeField] private int _visibleMask = -1;

        /// <summary>
        /// Records the RectTransform properties that this component drives, on the tabs and on
        /// view.
        /// </summary>
        private DrivenRectTransformTracker _tracker;
        /// <summary>
        /// One PTab_Dll per label in label order, built by DrawStyle. It is null before the first
        /// build and after the tab listeners are removed.
        /// </summary>
        private PTab_Dll[] _elements;

        /// <summary>
        /// Fired with this object's name when a tab click changes the selection.
        /// </summary>
        private SimpleEvent<string> _changeListener = new SimpleEvent<string>();

        public TextStyle textStyle
        {
            get { return _textStyle; }
        }

        /// <summary>
        /// 设置与获取选中索引
        /// </summary>
        public int selectedIndex
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    // Setting the index from code flags Select but does not fire _changeListener;
                    // only tab clicks do that.
                    _selected = value;
                    Invalidate(InvalidateType.Select);
                }
            }
        }

        /// <summary>
        /// 设置与获取标签布局间距
        /// </summary>
        public float interval
        {
            get { return this._interval; }
            set
            {
                if (!_interval.Equals(value))
                {
                    _interval = value;
                    Invalidate(InvalidateType.Size);
                }
            }
        }

        /// <summary>
        /// 设置与获取布局方式
        /// </summary>
        public TabAlignment alignment
        {
            get { return _align; }
            set
            {
                if (_align != value)
                {
                    _align = value;
                    Invalidate(InvalidateType.Size);
                }
            }
        }

        public MarginH marginH
        {
            get { return _marginH; }
            set
            {
                if (_marginH != value)
                {
                    _marginH = value;
                    this.Invalidate(InvalidateType.Size);
                }
            }
        }

        public MarginV marginV
        {
            get { return _marginV; }
            // Unlike marginH, this setter flags nothing, so the new edge is read the next time
            // layout runs.
            set { _marginV = value; }
        }

        public bool snap
        {
            get { return _snap; }
            // This setter also flags nothing; the value is read the next time layout runs.
            set { _snap = value; }
        }

        public float unselectMargin
        {
            get { return this._unselectMargin; }
            set
            {
                if (!_unselectMargin.Equals(value))
                {
                    this._unselectMargin = value;
                    this.Invalidate(InvalidateType.Size);
                }
            }
        }

        public bool multiLang
        {
            get { return _multiLang; }
            set { _multiLang = value; }
        }

        public string langKey
        {
            get { return this._langKey; }
            set { _langKey = value; }
        }

        /// <summary>
        /// Splits a comma-separated list and assigns the parts by position to String labels only.
        /// Image labels are left alone, and surplus entries on either side are ignored. A null or
        /// empty value yields an array of nulls, so every String label's text becomes null. For
        /// example, "A,B" on three String labels sets tabs 0 and 1 and leaves tab 2 unchanged.
        /// </summary>
        public void Restore(string val)
        {
            string[] labs;
            if (string.IsNullOrEmpty(val))
            {
                labs = new string[_labels.Length];
            }
            else
            {
                labs = val.Split(',');
            }
            int max = labs.Length < _labels.Length ? labs.Length : _labels.Length;
            for (int i = 0; i < max; i++)
            {
                if (_labels[i].type == LabelType.String)
                {
                    _labels[i].text = labs[i];
                }
            }
            Invalidate(InvalidateType.Data);
        }

        public string langContent
        {
            // Joins the label texts with commas and puts an empty entry for each Image label, so
            // positions line up with what Restore reads. A text that itself contains a comma
            // splits into extra entries when it is read back.
            get
            {
                string[] vals = new string[_labels.Length];
                for (int i = 0; i < vals.Length; i++)
                {
                    if (_labels[i].type == LabelType.String)
                    {
                        vals[i] = _labels[i].text;
                    }
                    else
                    {
                        vals[i] = string.Empty;
                    }
                }
                return string.Join(",", vals);
            }
        }

        public int visibleMask
        {
            get { return _visibleMask; }
            set
            {
                if (_visibleMask != value)
                {
                    _visibleMask = value;
                    this.Invalidate(InvalidateType.Data);
                }
            }
        }

        protected override void Draw()
        {
            // Without a prefab no tab can be built, so the whole draw is skipped and an error is
            // logged with this object's path.
            if (!prefab)
            {
                Debug.LogError(string.Format("{0} . prefab lost", GameObjectUtils.GetFullPath(this.transform)));
                return;
            }
            if (IsInvalidate(InvalidateType.Style))
            {
                // A style pass rebuilds every tab, so all the other passes are flagged and then
                // run through the checks below in the same call.
                Invalidate(InvalidateType.Size, false);
                Invalidate(InvalidateType.TextStyle, false);
                Invalidate(InvalidateType.Data, false);
                Invalidate(InvalidateType.Select, false);
                DrawStyle();
            }

            if (IsInvalidate(InvalidateType.TextStyle))
            {
                draw_textstyle();
            }


            // Visibility changes can move tabs when snap is on, so layout is flagged to run
            // afterwards.
            if (IsInvalidate(InvalidateType.Data))
            {
                draw_data();
                Invalidate(InvalidateType.Size, false);
            }

            // The selected tab gets no margin, so a selection change also requires a layout pass.
            if (IsInvalidate(InvalidateType.Select))
            {
                draw_selection();
                Invalidate(InvalidateType.Size, false);
            }

            if (IsInvalidate(InvalidateType.Size))
            {
                draw_layout();
            }
        }

        private void draw_layout()
        {
            // Tabs are placed along one axis and the selection margin goes on the other. For
            // example, Horizontal places tabs along x (axis 0) and applies margins along y (axis
            // 1).
            switch (_align)
            {
                case TabAlignment.Horizontal:
                    update_child(0);
                    update_margin(1);
                    break;
                case TabAlignment.Vertical:
                    update_child(1);
                    update_margin(0);
                    break;
                default:
                    // An alignment value outside the two enum members throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// 绘制标签样式
        /// </summary>
        protected override void DrawStyle()
        {
            // Clears the existing children (the override also detaches the tab listeners) before
            // cloning a fresh tab for each label.
            ClearChildren();
            remove_toggle_listeners();
            _elements = new PTab_Dll[_labels.Length];
            for (int i = 0; i < _labels.Length; i++)
            {
                var go = UIUtiltiy.Instantiate(prefab, this.rectTransform, false);
                var trans = go.transform as RectTransform;
                if (trans != null)
                {
                    // Each clone is anchored to the parent's top-left corner with a bottom-left
                    // pivot, which is the frame that the inset-and-size calls in layout work from.
                    trans.anchorMin = Vector2.up;
                    trans.anchorMax = Vector2.up;
                    trans.anchoredPosition = Vector3.zero;
                    trans.pivot = Vector2.zero;
                }

                // Each clone must contain a PTab_Dll; its index ties a click back to the label
                // position.
                var tab = go.GetComponentInChildren<PTab_Dll>();
                _elements[i] = tab;
                tab.ForseDisabled();
                tab.index = i;
                tab.changeHandler.AddListener(on_trigger);
            }
            
        }

        private void on_trigger(PTab_Dll button)
        {
            // Clicking the already selected tab does nothing. Otherwise the selection moves,
            // Select is flagged, and listeners receive this object's name.
            if (_selected != button.index)
            {
                _selected = button.index;
                this.Invalidate(InvalidateType.Select);
                _changeListener.Invoke(this.name);
            }
        }

        private void draw_selection()
        {
            for (int i = 0, max = _elements.Length; i < max; i++)
            {
                // Exactly one tab is on when _selected is in range, and an out-of-range index
                // turns every tab off. This needs _elements to have been built by DrawStyle.
                _elements[i].isOn = (i == _selected);
            }
        }

        private void remove_toggle_listeners()
        {
            // There is nothing to detach before the first build.
            if (_elements == null) return;
            //需要移除监听
            for (int i = 0; i < _elements.Length; i++)
            {
                if (_elements[i])
                {
                    // Every listener on each surviving tab's handler is removed, and then the
                    // array is released.
                    _elements[i].changeHandler.RemoveAllListeners();
                }
            }
            _elements = null;
        }

        private void draw_data()
        {
            // Pairs _elements[i] with _labels[i], relying on both having the length DrawStyle gave
            // them.
            for (int i = 0; i < _elements.Length; i++)
            {
                var tab = _elements[i];
                var lab = _labels[i];
                if (tab)
                {
                    // Tests bit i of the mask. A hidden tab skips its content update and is only
                    // deactivated.
                    bool vis = ((_visibleMask & (1 << i)) != 0);
                    if (vis)
                    {
                        // A String label shows its text and hides the image, and an Image label
                        // does the reverse. If the needed child is missing, neither child is
                        // toggled.
                        if (lab.type == LabelType.String && tab.targetText)
                        {
                            tab.targetText.text = lab.text;
                            set_active(tab.img, false);
                            set_active(tab.targetText, true);
                        }
                        else if (lab.type == LabelType.Image && tab.img)
                        {
                            tab.img.icon = lab.icon;
                            set_active(tab.img, true);
                            set_active(tab.targetText, false);
                        }
                        // The red point, when the tab has one, follows the label's redpoint flag.
                        if (tab.redpoint)
                        {
                            set_active(tab.redpoint, lab.redpoint);
                        }
                    }
                    set_active(tab, vis);
                }


            }
        }

        /// <summary>
        /// Accepts a Component or a GameObject; any other type, or a destroyed object, is ignored.
        /// </summary>
        private static void set_active(object c, bool val)
        {
            GameObject go = null;
            if (c is Component)
            {
                go = ((Component)c).gameObject;
            }
            else if (c is GameObject)
            {
                go = (GameObject)c;
            }
            if (!go) return;
            GameObjectUtils.SetActive(go, val);
        }

        private void draw_textstyle()
        {
            if (_elements != null)
            {
                for (int i = 0; i < _elements.Length; i++)
                {
                    if (_elements[i] && _elements[i].targetText)
                    {
                        // Applies the shared text style to the text of each tab that still exists.
                        _textStyle.Validate(_elements[i].targetText);
                    }
                }
            }
        }


        public void AddListener(Action<string> action)
        {
            _changeListener.AddListener(action);
        }

        public void RemoveListener(Action<string> action)
        {
            _changeListener.RemoveListener(action);
        }

        /// <summary>
        /// Lua callbacks are cast to Action&lt;string&gt;, so they join the same event as C#
        /// listeners.
        /// </summary>
        public void AddListener(XLua.LuaFunction call)
        {
            _changeListener.AddListener(call.Cast<Action<string>>());
        }

        public void RemoveListener(XLua.LuaFunction call)
        {
            _changeListener.RemoveListener(call.Cast<Action<string>>());
        }

        public void RemoveAllListeners()
        {
            _changeListener.RemoveAllListeners();
        }

        /// <summary>
        /// Tab listeners are detached before the base class clears the children.
        /// </summary>
        protected override void ClearChildren()
        {
            remove_toggle_listeners();
            base.ClearChildren();
        }

        public int length
        {
            get { return this._labels.Length; }
        }

        /// <summary>
        /// Drops outside listeners and tab listeners before the base teardown runs.
        /// </summary>
        protected override void OnDestroy()
        {
            RemoveAllListeners();
            remove_toggle_listeners();
            base.OnDestroy();
        }

        public void SetValue(int val)
        {
            this.selectedIndex = val;
        }

        int IValueField<int>.GetValue()
        {
            // Returns the stored index even if no tab has been drawn yet.
            return this._selected;
        }

        public void SetValue(string val)
        {
            this.Restore(val);
        }

        string IValueField<string>.GetValue()
        {
            return this.langContent;
        }

        /// <summary>
        /// Returns null before the first build or for an out-of-range index.
        /// </summary>
        public PTab_Dll GetUI(int idx)
        {
            if (_elements == null)
            {
                return null;
            }
            if (idx >= 0 && idx < _elements.Length)
            {
                return _elements[idx];
            }
            return null;
        }

        public void SetRedpoint(int index, bool vis)
        {
            // Out-of-range indexes are ignored, and the Data pass is flagged only when the flag
            // actually changes.
            if (index < 0 || index >= _labels.Length)
            {
                return;
            }
            var lab = _labels[index];
            if (lab.redpoint != vis)
            {
                lab.redpoint = vis;
                this.Invalidate(InvalidateType.Data);
            }
        }

        /// <summary>
        /// Lays the tabs out along axis, where 0 means x measured from the left edge and 1 means y
        /// measured from the top edge. Tabs are found by child index, so this returns early until
        /// there are at least as many children as labels.
        /// </summary>
        private void update_child(int axis)
        {
            if (_labels.Length > this.rectTransform.childCount) return;
            RectTransform.Edge start = axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top;
            var count = 0;
            // Without snap every label counts toward the total length; with snap, only children
            // whose mask bit is set are counted.
            if (!_snap)
            {
                count = _labels.Length;
            }
            else
            {
                for (int i = 0; i < _labels.Length; i++)
                {
                    if (rectTransform.GetChild(i) as RectTransform != null)
                    {
                        if ((_visibleMask & (1 << i)) != 0)
                        {
                            ++count;
                        }
                    }
                }
            }
            Rect rect = rectTransform.rect;

            Vector2 siz = rect.size;
            float size = siz[axis];
            // FixSize resizes view to hold the counted tabs plus the gaps between them, then
            // drives that size. For example, tabSize 30, three counted tabs and interval 10 give
            // 30*3 + 2*10 = 110. Each tab then gets length tabSize.
            if (sizeMode == TabSizeMode.FixSize)
            {
                if (!view)
                {
                    // Falls back to this object's own RectTransform when no view is assigned.
                    view = GetComponent<RectTransform>();
                }

                size = tabSize * count + (count - 1) * _interval;
                rect = view.rect;
                Vector2 tmpSiz = rect.size;
                tmpSiz[axis] = size;
                rect.size = tmpSiz;

                view.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);


                DrivenTransformProperties ps = axis == 0
                    ? DrivenTransformProperties.SizeDeltaX
                    : DrivenTransformProperties.SizeDeltaY;

                _tracker.Add(this, view, ps);

                size = tabSize;
            }
            else
            {
                // Average mode shares the parent length among all labels, whatever snap and the
                // mask say. For example, length 300, three labels and interval 10 give (300 - 20)
                // / 3 = 93.33 each.
                int max = _labels.Length;
                size = (size - _interval * (max - 1)) / max;
            }

            DrivenTransformProperties p = axis == 0
                ? DrivenTransformProperties.AnchoredPositionX | DrivenTransformProperties.SizeDeltaX
                : DrivenTransformProperties.AnchoredPositionY | DrivenTransformProperties.SizeDeltaY;

            // start_pos advances by the tab length plus interval for each slot. Under snap a
            // hidden tab takes no slot; otherwise its slot stays empty. For example, with mask
            // 101, tabs 30 long and interval 10, tab 2 sits at 80 without snap and at 40 with
            // snap.
            float start_pos = 0;
            //visibleMask
            for (int i = 0; i < _labels.Length; i++)
            {
                var elem = rectTransform.GetChild(i) as RectTransform;
                if (elem && elem != null && ((_visibleMask & (1 << i)) != 0))
                {
                    elem.SetInsetAndSizeFromParentEdge(start, start_pos, size);
                    _tracker.Add(this, elem, p);
                }
                else if (_snap)
                {
                    continue;
                }
                start_pos += size + _interval;
            }
        }

        /// <summary>
        /// Sizes every tab across the cross axis from the chosen edge: the selected tab fills the
        /// whole length and the others are inset by _unselectMargin. For example, with height 40
        /// and margin 5, the selected tab is 40 tall and the others are 35 tall, starting 5 in.
        /// </summary>
        private void update_margin(int axis)
        {
            if (_labels.Length > this.rectTransform.childCount) return;
            RectTransform.Edge start;
            if (axis == 0)
            {
                start = _marginV == MarginV.Left ? RectTransform.Edge.Left : RectTransform.Edge.Right;
            }
            else
            {
                start = _marginH == MarginH.Top ? RectTransform.Edge.Top : RectTransform.Edge.Bottom;
            }

            Vector2 size = rectTransform.rect.size;
            DrivenTransformProperties p = axis == 0
                ? DrivenTransformProperties.AnchoredPositionX | DrivenTransformProperties.SizeDeltaX
                : DrivenTransformProperties.AnchoredPositionY | DrivenTransformProperties.SizeDeltaY;
            for (int i = 0; i < _labels.Length; i++)
            {
                var elem = rectTransform.GetChild(i) as RectTransform;
                if (elem && elem != null)
                {
                    var len = size[axis];
                    float start_pos = i == _selected ? 0 : _unselectMargin;
                    len -= start_pos;
                    elem.SetInsetAndSizeFromParentEdge(start, start_pos, len);

                    _tracker.Add(this, elem, p);
                }
            }
        }

        public void SetLayoutHorizontal()
        {
            // Only this method clears the tracker, so entries added by SetLayoutVertical remain
            // until the next call here.
            _tracker.Clear();
            if (_align == TabAlignment.Horizontal)
            {
                update_child(0);
            }
            else
            {
                update_margin(0);
            }
        }

        public void SetLayoutVertical()
        {
            if (_align == TabAlignment.Vertical)
            {
                update_child(1);
            }
            else
            {
                update_margin(1);
            }
        }
    }
}
