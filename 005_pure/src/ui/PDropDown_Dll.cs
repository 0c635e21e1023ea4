/*
 * Keeps the selected index and the caption in step with the option list. Setting value clamps it
 * to the list, refreshes the caption and raises onValueChanged only when the index actually
 * changes. Show clones the inactive template and fills the clone's content with copies of its
 * PDropDownItem, stacked downward. Each item's toggle calls OnSelectItem, which sets value and
 * then destroys the clone through Hide. Only one clone exists at a time, tracked in _list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace pure.ui
{
    /// <summary>
    /// Drop-down list over ProvideData options. The caption shows the selected option; a click
    /// (or submit) opens a copy of the template with one PDropDownItem per option under the
    /// template item's parent (the content), and choosing an item's toggle selects it, reports the
    /// index through onValueChanged and closes the list. Cancel closes it too.
    /// </summary>
    public abstract class PDropDown_Dll : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class DropDownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private RectTransform _template;
        [SerializeField] private Text _captionText;
        [SerializeField] private Image _captionImage;
        [SerializeField] private Text _itemText;
        [SerializeField] private Image _itemImage;
        [SerializeField] private int _value;
        [SerializeField] private ProvideDataList _options = new ProvideDataList();
        [SerializeField] private DropDownEvent _onValueChanged = new DropDownEvent();

        /// <summary>
        /// This holds the open list clone, or null when the list is closed. Show refuses to open a
        /// second clone while it is set.
        /// </summary>
        [NonSerialized] private GameObject _list;

        public RectTransform template
        {
            get { return _template; }
            set { _template = value; }
        }

        public Text captionText
        {
            get { return _captionText; }
            set { _captionText = value; RefreshShownValue(); }
        }

        public Text itemText
        {
            get { return _itemText; }
            set { _itemText = value; }
        }

        public List<ProvideData> options
        {
            get { return _options.options; }
            set { _options.options = value; RefreshShownValue(); }
        }

        public DropDownEvent onValueChanged
        {
            get { return _onValueChanged; }
        }

        public int value
        {
            get { return _value; }
            set
            {
                // The index is clamped into 0..Count-1. With 3 options, 7 becomes 2. With no
                // options it becomes 0.
                var v = Mathf.Clamp(value, 0, Mathf.Max(options.Count - 1, 0));
                // An unchanged index raises no event and does not refresh the caption.
                if (v == _value)
                    return;
                _value = v;
                RefreshShownValue();
                _onValueChanged.Invoke(_value);
            }
        }

        /// <summary>The item of the template (the object holding its PDropDownItem).</summary>
        public RectTransform GetItemRect()
        {
            if (!_template)
                return null;
            // The true argument also finds an item on an inactive object, which matters because
            // the template is kept inactive.
            var item = _template.GetComponentInChildren<PDropDownItem>(true);
            return item ? item.transform as RectTransform : null;
        }

        /// <summary>The parent the items are laid out in.</summary>
        public RectTransform GetContent()
        {
            var item = GetItemRect();
            return item ? item.parent as RectTransform : null;
        }

        protected override void Awake()
        {
            base.Awake();
            // The template stays hidden, so only the clones made by Show are ever seen.
            if (_template)
                _template.gameObject.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        protected override void OnDisable()
        {
            // Disabling the control closes any open list, so no clone outlives it while it is
            // inactive.
            Hide();
            base.OnDisable();
        }

        public void RefreshShownValue()
        {
            // An out-of-range index, such as 0 on an empty list, leaves the caption text empty and
            // hides the caption image.
            var data = _value >= 0 && _value < options.Count ? options[_value] : null;
            if (_captionText)
                _captionText.text = data != null && data.text != null ? data.text : string.Empty;
            if (_captionImage)
            {
                _captionImage.sprite = data != null ? data.image : null;
                _captionImage.enabled = _captionImage.sprite != null;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Show();
        }

        public virtual void OnCancel(BaseEventData eventData)
        {
            Hide();
        }

        public void Show()
        {
            if (_list || !_template || !IsActive() || !IsInteractable())
                return;
            // The clone is placed under the template's parent, so it appears where the template is
            // laid out.
            _list = Instantiate(_template.gameObject, _template.parent, false);
            _list.name = "Dropdown List";
            _list.SetActive(true);
            var proto = _list.GetComponentInChildren<PDropDownItem>(true);
            // Without an item, the clone stays open with no entries, and _list is still set so
            // Hide can remove it.
            if (!proto)
                return;
            var content = proto.transform.parent as RectTransform;
            var protoRect = proto.transform as RectTransform;
            var height = protoRect.rect.height;
            // The prototype is hidden and only its copies are shown.
            proto.gameObject.SetActive(false);
            for (int i = 0; i < options.Count; i++)
            {
                var data = options[i];
                var item = Instantiate(proto, content, false);
                item.gameObject.SetActive(true);
                item.name = "Item " + i + (data.text != null ? ": " + data.text : string.Empty);
                // Each item sits one item height lower than the one before it. With a height of
                // 20, item 2 is 40 below the prototype.
                item.transform.localPosition = protoRect.localPosition + new Vector3(0, -i * height, 0);
                if (item.text)
                    item.text.text = data.text;
                if (item.image)
                {
                    item.image.sprite = data.image;
                    item.image.enabled = data.image != null;
                }
                if (item.toggle)
                {
                    // isOn is set before the listener is attached, so marking the current item
                    // does not trigger a selection.
                    item.toggle.isOn = i == _value;
                    // The loop index is copied so that each listener keeps its own item's index.
                    var index = i;
                    item.toggle.onValueChanged.AddListener(on =>
                    {
                        if (on)
                            OnSelectItem(index);
                    });
                }
            }
            // The content is resized to fit all the items, e.g. 5 options of height 20 give a
            // height of 100.
            if (content)
                content.sizeDelta = new Vector2(content.sizeDelta.x, options.Count * height);
        }

        public void Hide()
        {
            if (_list)
                Destroy(_list);
            _list = null;
        }

        private void OnSelectItem(int index)
        {
            // value goes through the setter, so it is clamped and the event fires only on a
            // change; the list closes after that.
            value = index;
            Hide();
        }
    }
}
