/*
 * Edits a text value through a child InputField, showing defaultText in noneColor while the value
 * is empty. Text reaches _currentText from the field's end-edit event, from Insert, or from the
 * setters, and each of these flags Data. Draw then writes either the placeholder or the value into
 * the field. When the field gains focus, LateUpdate swaps the placeholder for the real text once
 * per focus, and end-edit resets that. The style pass finds the child text and field and must run
 * before the data pass, which dereferences both.
 */
using System.Text;
using pure.lang;
using pure.refactor.attributes;
using pure.utils.task;
using UnityEngine;
using UnityEngine.UI;
using pure.utils;

namespace pure.ui
{
    public abstract class UITextInput_Dll : UICore, ILangElement, IValueField<string>
    {

        [SerializeField]
        private bool _multiLang = true;

        [SerializeField]
        private string _langKey = string.Empty;

        /// <summary>
        /// The placeholder shown while the value is empty; it is also the language content exposed
        /// through langContent and Restore.
        /// </summary>
        public string defaultText = string.Empty;

        /// <summary>
        /// Passed to the field's characterLimit.
        /// </summary>
        public int maxChar = 0;
        public Color noneColor = Color.gray;
        public Color normalColor = Color.white;

        private string _currentText = string.Empty;

        public string text
        {
            get { return _currentText; }
            set
            {
                if (_currentText != value)
                {
                    _currentText = value;
                    Invalidate(InvalidateType.Data);
                }
            }
        }

        public InputField.InputType inputType;

        public InputField.CharacterValidation characterValidation;

        public InputField.LineType lineType;

        public InputField.ContentType contentType;

        private PText_Dll _text;
        private InputField _field;
        /// <summary>
        /// True from the frame the field gains focus until editing ends or the component is
        /// toggled. It stops LateUpdate from rewriting the field every frame while the user types,
        /// since _currentText changes only on end-edit.
        /// </summary>
        private bool _isFoucs;
        private static StringBuilder helpBuilder = new StringBuilder();

        public bool multiLang
        {
            get { return _multiLang; }
            set { _multiLang = value; }
        }

        public string langContent
        {
            get { return defaultText; }
        }

        public string langKey
        {
            get { return this._langKey; }
            set { this._langKey = value; }
        }

        public void Restore(string val)
        {
            // Changes the placeholder without flagging Data, so it appears at the next data pass.
            defaultText = val;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _isFoucs = false;
        }

        protected override void Draw()
        {
            if (IsInvalidate(InvalidateType.Style))
            {
                DrawStyle();
                this.Invalidate(InvalidateType.Data, false);
            }
            if (IsInvalidate(InvalidateType.Data))
            {
                draw_data();
            }
        }

        protected void LateUpdate()
        {
            if (!_field) return;
            if (!_isFoucs && _field.isFocused)
            {
                _isFoucs = true;
                // The first time focus is seen, replaces the placeholder with the stored value and
                // restores the configured content type.
                _field.text = _currentText;
                _field.contentType = this.contentType;
                _text.color = normalColor;
            }
        }
        protected override void DrawStyle()
        {
            base.DrawStyle();
            _text = GetComponentInChildren<PText_Dll>();
            SetInputor(GetComponentInChildren<InputField>());
        }

        private void SetInputor(InputField f)
        {
            // Detaches from the previous field first, so a replaced field no longer reports to
            // this component.
            if (_field)
            {
                _field.onEndEdit.RemoveListener(on_input_change);
            }
            _field = f;
            if (_field)
            {
                _field.onEndEdit.AddListener(on_input_change);
                _field.text = _currentText;
                _field.lineType = lineType;
                _field.inputType = inputType;
                _field.contentType = this.contentType;
                _field.characterLimit = this.maxChar;
                _field.characterValidation = this.characterValidation;
            }
        }

        private void on_input_change(string t)
        {
            _currentText = t;
            _isFoucs = false;
            this.Invalidate(InvalidateType.Data);
        }

        private void draw_data()
        {
            if (string.IsNullOrEmpty(_currentText))
            {
                _text.color = noneColor;
                // The Standard content type keeps the placeholder readable when the configured
                // type, such as a password type, would mask it.
                _field.contentType = InputField.ContentType.Standard;
                _field.text = defaultText;
            }
            else
            {
                _text.color = normalColor;
                _field.contentType = this.contentType;
                _field.text = _currentText;
            }
        }

        protected override void OnDisable()
        {
            // Unbinding the field here means LateUpdate does nothing until the next style pass
            // binds a field again.
            SetInputor(null);
            _isFoucs = false;
            base.OnDisable();
        }

        public void Insert(string val)
        {
            if (string.IsNullOrEmpty(val))
            {
                return;
            }
            // The builder is static and shared by every instance, so it is emptied both before and
            // after use.
            helpBuilder.Length = 0;
            // When focused, the value is inserted at the caret; both ends are the caret, so a
            // selection is not replaced. When not focused, the value is appended. For example,
            // "abc" with the caret at 1 and Insert("X") gives "aXbc", while unfocused it gives
            // "abcX".
            int start = _field.selectionFocusPosition;
            int end = _field.selectionFocusPosition;
            if (!_isFoucs)
            {
                start = end = _currentText.Length;
            }
            string start_str = _currentText.Substring(0, start);
            string end_str = _currentText.Substring(end, _currentText.Length - end);
            if (!string.IsNullOrEmpty(start_str)) helpBuilder.Append(start_str);
            helpBuilder.Append(val);
            if (!string.IsNullOrEmpty(end_str)) helpBuilder.Append(end_str);
            _currentText = helpBuilder.ToString();
            Invalidate(InvalidateType.Data);
            helpBuilder.Length = 0;
        }

        void IValueField<string>.SetValue(string val)
        {
            // Unlike the text setter, this flags Data even when the value is unchanged.
            _currentText = val;
            Invalidate(InvalidateType.Data);
        }

        string IValueField<string>.GetValue()
        {
            return _currentText;
        }
    }
}
