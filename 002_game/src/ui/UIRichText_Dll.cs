#region

using System;
#if UNITY_EDITOR
using pure.assetdb;
using UnityEditor;
#endif
using pure;
using pure.lang;
using pure.ui;
using pure.utils.task;
using UnityEngine;
using Debugger = pure.utils.debug.GlobalLogger;

#endregion

namespace game.ui
{
    public abstract class UIRichText_Dll : UICore
    {
        [SerializeField] private string _text = string.Empty;
        [SerializeField] private TextStyle _textStyle = new TextStyle();

        [NonSerialized] private PRichText_Dll _field;

        public string text
        {
            get => _text;
            set
            {
                if (_text != value)
                {
                    _text = value;
                    Invalidate(InvalidateType.Data);
                }
            }
        }

        public TextStyle textStyle => _textStyle;

        protected override void Draw()
        {
            if (IsInvalidate(InvalidateType.Style))
            {
                DrawStyle();
                Invalidate(InvalidateType.TextStyle, false);
            }

            if (IsInvalidate(InvalidateType.TextStyle))
            {
                DrawTextFormat();
                Invalidate(InvalidateType.Data, false);
            }

            if (IsInvalidate(InvalidateType.Data))
            {
                DrawData();
            }
        }

        protected override void DrawStyle()
        {
            base.DrawStyle();
            _field = GetComponentInChildren<PRichText_Dll>();
        }


        private void DrawTextFormat()
        {
            _textStyle.Validate(_field);
        }

        private void DrawData()
        {
            _field.text = _text;
        }
    }
}
