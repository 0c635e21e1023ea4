// Unity stand-in: UnityEngine.UI.InputField. It keeps its text (cut to characterLimit) and settings;
// it has the focus while it is the EventSystem's selected object. No keyboard types into it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_CharacterLimit;

        public SubmitEvent onEndEdit = new SubmitEvent();

        public ContentType contentType { get; set; }
        public InputType inputType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public LineType lineType { get; set; }
        public int selectionFocusPosition { get; set; }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                text = m_Text;
            }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                // Only the limit is applied here. Unity's InputField also filters by
                // characterValidation, strips line breaks from a SingleLine field and raises
                // onValueChanged, none of which this stub has.
                value = value ?? string.Empty;
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
                    value = value.Substring(0, m_CharacterLimit);
                m_Text = value;
            }
        }

        public bool isFocused
        {
            get { return EventSystem.current && EventSystem.current.currentSelectedGameObject == gameObject; }
        }
    }
}
