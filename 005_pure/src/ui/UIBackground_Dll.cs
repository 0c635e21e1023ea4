/*
 * A UI element that keeps a label string and a language key and pushes that string into a child
 * Text component. The text and labelImage setters store a value only when it differs and then mark
 * data invalid. Draw later handles the invalid flags in order: a style change first re-finds the
 * Text child, then the text style is reapplied, then the text is copied. Restore and the
 * IValueField<string> setter both go through the text property, so they share its change check.
 */
using pure.lang;
using pure.refactor.attributes;
using pure.utils.task;
using XLua;
using UnityEngine;
using UnityEngine.UI;


namespace pure.ui
{
    public abstract class UIBackground_Dll : UICore, ILangElement, IValueField<string>
    {
        [EnumFlag] public UIButtonCore.LabelType labelType;

        [Asset(typeof(Sprite), "png")]
        private string _labelImage;

        [SerializeField] private TextStyle _textStyle = new TextStyle();
        [SerializeField] private bool _multiLang = true;
        [SerializeField] private string _langKey = string.Empty;
        [SerializeField] private string _text = "abc";


        private Text _field;

        public string labelImage
        {
            get { return _labelImage; }
            set
            {
                if (_labelImage == value) return;
                _labelImage = value;
                Invalidate(InvalidateType.Data);
            }
        }


        public bool multiLang
        {
            get { return _multiLang; }
            set { _multiLang = value; }
        }

        [BlackList]
        public string langContent
        {
            get { return _text; }
        }

        public string langKey
        {
            get { return _langKey; }
            set { _langKey = value; }
        }

        public void Restore(string val)
        {
            text = val;
        }

        public string text
        {
            get { return _text; }
            set
            {
                if (_text == value) return;
                _text = value;
                Invalidate(InvalidateType.Data);
            }
        }

        protected override void Draw()
        {
            if (IsInvalidate(InvalidateType.Style))
            {
                DrawStyle();
                // DrawStyle may have found a new Text child, so the text style is flagged again
                // here and applied to that child in this same pass.
                Invalidate(InvalidateType.TextStyle, false);
            }

            if (IsInvalidate(InvalidateType.TextStyle)) draw_textstyle();
            if (IsInvalidate(InvalidateType.Data)) draw_data();
        }

        protected override void DrawStyle()
        {
            base.DrawStyle();

            // The Text child is looked up only when labelType includes the Text flag; otherwise
            // _field keeps whatever it held before.
            if ((labelType & UIButtonCore.LabelType.Text) != 0) _field = GetComponentInChildren<Text>();
        }

        private void draw_data()
        {
            // Unity's object check is false for a missing or destroyed component, so nothing is
            // written until DrawStyle has found a field.
            if (_field) _field.text = _text;
        }

        private void draw_textstyle()
        {
            if (_field) _textStyle.Validate(_field);
        }

        void IValueField<string>.SetValue(string val)
        {
            text = val;
        }

        string IValueField<string>.GetValue()
        {
            return _text;
        }
    }
}
