/*
 * One entry of a PDropDown_Dll list, holding references to its text, image, RectTransform and
 * Toggle. When the pointer enters the entry, its GameObject becomes the EventSystem's selected
 * object, so keyboard or gamepad navigation continues from the hovered entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace pure.ui
{
    internal class PDropDownItem : MonoBehaviour, IPointerEnterHandler, ICancelHandler
    {
        [SerializeField]
        private Text _text;
        [SerializeField]
        private Image _image;
        [SerializeField]
        private RectTransform _rectTransform;
        [SerializeField]
        private Toggle _toggle;

        public Text text { get { return _text; } set { _text = value; } }
        public Image image { get { return _image; } set { _image = value; } }
        public RectTransform rectTransform { get { return _rectTransform; } set { _rectTransform = value; } }
        public Toggle toggle { get { return _toggle; } set { _toggle = value; } }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // Selection follows the pointer, so the entry under the pointer is the one that
            // receives submit and cancel events.
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
        public virtual void OnCancel(BaseEventData eventData)
        {
            // Cancel closes the nearest PDropDown_Dll ancestor. If none is found, nothing happens.
            var dropdown = GetComponentInParent<PDropDown_Dll>();
            if (dropdown)
                dropdown.Hide();
        }
    }
}
