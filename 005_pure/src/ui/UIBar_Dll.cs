/*
 * A UI wrapper that holds a bar's value, range, direction and tween settings and mirrors them onto
 * a PBar_Dll child found at draw time. Public setters validate and store a value, then mark Data
 * or Setting invalid. Draw applies pending work in the order style, setting, text style, data. The
 * explicit IValueField and IRangeField implementations expose the same state as a float value, the
 * wholeNumber flag, a label string and a min/max range.
 */
using pure.utils.task;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace pure.ui
{
    public abstract class UIBar_Dll : UICore,
        IValueField<float>, IRangeField<float>, IValueField<bool>, IValueField<string>
    {
        [SerializeField] private float _value = 0.5f;
        [SerializeField] private UnityEngine.UI.Slider.Direction _direction;
        [SerializeField, HideInInspector] private float _tweenDuration = 0.5f;
        public PBar_Dll.TweenMode tweenMode;
        public float maxValue = 1f;
        public float minValue = 0f;
        public bool wholeNumber;
        [SerializeField] private TextStyle _textStyle = new TextStyle();

        [System.NonSerialized] private PBar_Dll _bar;
        private string _text = string.Empty;

        public float value
        {
            get { return _value; }
            set
            {
                // The value is clamped to the current range, then rounded when wholeNumber is set;
                // with min 0, max 10 and wholeNumber, 7.6 becomes 8 and 12 becomes 10. Mathf.Round
                // sends halves to the even number, so 2.5 becomes 2.
                value = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumber) value = Mathf.Round(value);
                // Changing minValue or maxValue later does not re-clamp a value already stored
                // here.
                if (_value.Equals(value)) return;
                _value = value;
                Invalidate(InvalidateType.Data);
            }
        }

        public UnityEngine.UI.Slider.Direction direction
        {
            get { return _direction; }
            set
            {
                if (_direction == value) return;
                _direction = value;
                Invalidate(InvalidateType.Setting);
            }
        }

        public float tweenDuration
        {
            get { return _tweenDuration; }
            set
            {
                // Negative durations are stored as 0.
                value = value < 0 ? 0 : value;
                if (_tweenDuration.Equals(value)) return;
                _tweenDuration = value;
                Invalidate(InvalidateType.Setting);
            }
        }

        public float normalizedValue
        {
            get
            {
                // Reads 0 until DrawStyle has found the bar.
                if (!_bar) return 0;
                return _bar.normalizedValue;
            }
        }

        protected override void Draw()
        {
            if (IsInvalidate(InvalidateType.Style))
            {
                DrawStyle();
                // DrawStyle replaced _bar, so data and setting are flagged again and the checks
                // below push them onto the new bar.
                Invalidate(InvalidateType.Data, false);
                Invalidate(InvalidateType.Setting, false);
            }

            // Settings go before data so the bar's range and wholeNumber are in place when the
            // value is assigned.
            if (IsInvalidate(InvalidateType.Setting)) draw_setting();
            if (IsInvalidate(InvalidateType.TextStyle)) draw_textstyle();
            if (IsInvalidate(InvalidateType.Data)) draw_data();
        }

        protected override void DrawStyle()
        {
            base.DrawStyle();
            
            _bar = GetComponentInChildren<PBar_Dll>();
            _bar.maxValue = maxValue;
            _bar.minValue = minValue;
            _bar.wholeNumber = wholeNumber;
            _bar.direction = direction;
            _bar.tweenDuraton = tweenDuration;
            _bar.tweenMode = tweenMode;
            _bar.SetValue(_value);
        }

        private void draw_data()
        {
            _bar.value = _value;
            // The label text comes only from the IValueField<string> setter and is rewritten on
            // every data redraw.
            if (_bar.textfield)
                _bar.textfield.text = _text;
        }

        private void draw_textstyle()
        {
            if (_bar && _bar.textfield) _textStyle.Validate(_bar.textfield);
        }

        private void draw_setting()
        {
            if (!_bar) return;
            _bar.maxValue = maxValue;
            _bar.minValue = minValue;
            _bar.wholeNumber = wholeNumber;
            _bar.direction = _direction;
            _bar.tweenMode = tweenMode;
            _bar.tweenDuraton = _tweenDuration;
        }

        #region interface impl

        void IValueField<float>.SetValue(float val)
        {
            value = val;
        }

        float IValueField<float>.GetValue()
        {
            return _value;
        }

        void IValueField<bool>.SetValue(bool val)
        {
            // The bool field maps to wholeNumber; the stored value is not rounded here, only
            // values set afterwards.
            wholeNumber = val;
            Invalidate(InvalidateType.Setting);
        }

        bool IValueField<bool>.GetValue()
        {
            return wholeNumber;
        }

        void IValueField<string>.SetValue(string val)
        {
            if (_text == val) return;
            _text = val;
            Invalidate(InvalidateType.Data);
        }

        string IValueField<string>.GetValue()
        {
            // Returns what the bar's text field shows rather than _text, so the result is empty
            // until a bar with a text field exists.
            if (!_bar || !_bar.textfield) return string.Empty;
            return _bar.textfield.text;
        }

        void IRangeField<float>.SetRange(float min, float max)
        {
            // The range is assigned without ordering checks and without re-clamping the current
            // value.
            minValue = min;
            maxValue = max;
            Invalidate(InvalidateType.Setting);
        }

        void IRangeField<float>.GetRange(out float min, out float max)
        {
            min = minValue;
            max = maxValue;
        }

        #endregion
    }
}
