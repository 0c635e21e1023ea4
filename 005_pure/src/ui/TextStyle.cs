/*
 * Holds serialized Text settings and copies them onto a UnityEngine.UI Text through Validate.
 * Defaults include size 24, centred alignment and best fit off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace pure.ui
{
    [Serializable]
    public class TextStyle
    {
        [SerializeField]
        int _fontSize = 24;

        [SerializeField]
        TextAnchor _alignment = TextAnchor.MiddleCenter;

        [SerializeField]
        bool _richText = false;

        [SerializeField]
        int _minSize = 18;

        [SerializeField]
        int _maxSize = 30;

        [SerializeField]
        HorizontalWrapMode _hwrap = HorizontalWrapMode.Wrap;

        [SerializeField]
        VerticalWrapMode _vwrap = VerticalWrapMode.Truncate;

        [SerializeField]
        bool _bestFit = false;

        [SerializeField]
        float _lineSpacing = 1;

        [SerializeField]
        FontStyle _fontStyle = FontStyle.Normal;

        [SerializeField]
        Font _font = null;

        /// <summary>
        /// Writes every stored setting onto instance and does nothing for a null or destroyed Text.
        /// The min and max best-fit sizes are copied even when best fit is off. The font is
        /// replaced only when one is assigned; otherwise the Text keeps its own.
        /// </summary>
        public void Validate(Text instance)
        {
            if (!instance)
                return;
            instance.alignment = _alignment;

            instance.fontSize = _fontSize;

            instance.supportRichText = _richText;

            instance.horizontalOverflow = _hwrap;
            instance.verticalOverflow = _vwrap;

            instance.resizeTextForBestFit = _bestFit;
            instance.resizeTextMaxSize = _maxSize;
            instance.resizeTextMinSize = _minSize;

            instance.lineSpacing = _lineSpacing;

            instance.fontStyle = _fontStyle;
            if (_font)
                instance.font = _font;
        }
    }
}
