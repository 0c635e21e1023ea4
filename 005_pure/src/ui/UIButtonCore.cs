/*
 * Shared base for button-like controls that show a label as text, as a language image, or both, as
 * chosen by the LabelType flags. The text and labelImage setters mark data invalid only when the
 * value changes. When the style is invalid, Draw forces a text style pass, which resolves the Text
 * and LangImage_Dll children through virtual lookups that subclasses redirect. Finally the label
 * is written into whichever children the flags select. draw_textstyle must run at least once
 * before draw_text, since only it fills _field and _image.
 */
using System;
using pure.lang;
using pure.refactor.attributes;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace pure.ui
{
    public abstract class UIButtonCore : UICore, ILangElement, IValueField<string>
    {
        /// <summary>
        /// The flags combine: Text|Image is 3 and shows both.
        /// </summary>
        [Flags]
        public enum LabelType
        {
            Text = 1,
            Image = 2,
        }

        [SerializeField] private bool _multiLang;
        [EnumFlag] public LabelType labelType = LabelType.Text;

        [SerializeField] private string _langKey = string.Empty;

        [LangImage, SerializeField] private string _labelImage = string.Empty;

        [SerializeField] private string _text = "Label";
        [SerializeField] private TextStyle _textStyle = new TextStyle();


        private Text _field;
        private LangImage_Dll _image;

        public bool multiLang
        {
            get { return _multiLang; }
            set { _multiLang = value; }
        }

        public string langContent => _text;

        public string langKey
        {
            get { return _langKey; }
            set { _langKey = value; }
        }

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

        public TextStyle textStyle => _textStyle;

        protected override void Draw()
        {
            if (IsInvalidate(InvalidateType.Style))
            {
                DrawStyle();
                // A new style means the children may differ, so the text style pass below is
                // forced to resolve them again.
                Invalidate(InvalidateType.TextStyle, false);
            }

            if (IsInvalidate(InvalidateType.TextStyle)) draw_textstyle();
            if (IsInvalidate(InvalidateType.Data)) draw_text();
        }

        /// <summary>
        /// Subclasses override this and GetLangImage to take the children from their own component
        /// instead of a plain child search.
        /// </summary>
        protected virtual Text GetTextField()
        {
            return GetComponentInChildren<Text>();
        }

        protected virtual LangImage_Dll GetLangImage()
        {
            return GetComponentInChildren<LangImage_Dll>();
        }

        private void draw_textstyle()
        {
            // Both children are looked up again on every text style pass.
            _field = GetTextField();
            _image = GetLangImage();


            if ((labelType & LabelType.Text) != 0)
            {
                if (_field)
                {
                    _field.enabled = true;
                    _textStyle.Validate(_field);
                }
            }
            else
            {
                if (_field)
                {
                    // A Text child not selected by the flags is hidden and dropped, so later draws
                    // skip it.
                    _field.enabled = false;
                    _field = null;
                }
            }

            if ((labelType & LabelType.Image) != 0)
            {
                if (_image)
                {
                    _image.enabled = true;
                }
            }
            else
            {
                if (_image)
                {
                    // Without the Image flag the image stays visible only when its source is
                    // Static.
                    _image.enabled = _image.source == LangImage_Dll.Source.Static;
                    _image = null;
                }
            }
        }


        private void draw_text()
        {
            if ((labelType & LabelType.Text) != 0)
            {
                if (_field) _field.text = text;
                else
                {
                    // A missing child is only logged; the other label part is still drawn.
                    GlobalLogger.Error(
                        $"{GameObjectUtils.GetFullPath(transform)}. prefab {prefab} has no Text");
                }
            }

            if ((labelType & LabelType.Image) != 0)
            {
                if (_image)
                {
                    _image.icon = _labelImage;
                }
                else
                {
                    GlobalLogger.Error(
                        $"{GameObjectUtils.GetFullPath(transform)}. prefab {prefab} has no image");
                }
            }
        }
        #region IValueField<string>

        void IValueField<string>.SetValue(string val)
        {
            // The Image flag wins, so with Text|Image the value goes to labelImage and the text is
            // left unchanged.
            if ((labelType & LabelType.Image) != 0)
            {
                labelImage = val;
            }
            else
            {
                text = val;
            }
        }

        string IValueField<string>.GetValue()
        {
            
            // This mirrors SetValue: the image key is returned whenever the Image flag is set.
            if ((labelType & LabelType.Image) != 0)
            {
                return _labelImage;
            }
            
            return _text;
        }
        #endregion
    }
}
