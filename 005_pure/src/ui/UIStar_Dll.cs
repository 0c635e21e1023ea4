/*
 * Drives a child PStar_Dll from three serialized numbers: how many stars exist, how many are
 * active, and the column limit. Setters flag Size or Data only when the value changes. Draw pushes
 * the values to the child in the order style, layout, value. The child is found only during a
 * style pass, so until one runs, the layout and value steps do nothing.
 */
using System;
using pure.refactor.attributes;
using UnityEngine;
using UnityEngine.UI;
using pure.utils.memory;
using pure.utils.task;

namespace pure.ui
{
    public abstract class UIStar_Dll : UICore, IValueField<int>, IValueField<int, int>
    {
        [SerializeField]
        private int _activeValue = 0;
        [SerializeField] private int _numStars = 10;
        [SerializeField] private int _maxColumn = 10;


        public int activeValue
        {
            get { return _activeValue; }
            set
            {
                if (_activeValue != value)
                {
                    _activeValue = value;
                    Invalidate(InvalidateType.Data);
                }
            }
        }

        [NonSerialized] private PStar_Dll _stars;

        public int numStars
        {
            get { return _numStars; }
            set
            {
                if (_numStars != value)
                {
                    _numStars = value;
                    Invalidate(InvalidateType.Size);
                }
            }
        }

        public int maxColumn
        {
            get { return _maxColumn; }
            set
            {
                if (_maxColumn != value)
                {
                    _maxColumn = value;
                    Invalidate(InvalidateType.Size);
                }
            }
        }

        protected override void Draw()
        {
            if (IsInvalidate(InvalidateType.Style))
            {
                // A style pass re-finds the child and also flags Size and Data, so that the checks
                // below hand a newly found child every current value in this same call.
                DrawStyle();
                Invalidate(InvalidateType.Size, false);
                Invalidate(InvalidateType.Data, false);
            }
            if (IsInvalidate(InvalidateType.Size))
            {
                draw_layout();
            }
            if(IsInvalidate(InvalidateType.Data))
            {
                draw_value();
            }
        }

        protected override void DrawStyle()
        {
            base.DrawStyle();
            // Takes the first PStar_Dll on this object or its children. The result is null if
            // there is none, and both draw steps check for that.
            _stars = GetComponentInChildren<PStar_Dll>();
        }

        private void draw_layout()
        {
            if (_stars)
            {
                _stars.maxColumn = _maxColumn;
                _stars.countStar = _numStars;
            }
        }

        void IValueField<int>.SetValue(int val)
        {
            this.activeValue = val;
        }

        int IValueField<int>.GetValue()
        {
            return this.activeValue;
        }

        /// <summary>
        /// The key becomes the active count and the value becomes the total count; for example,
        /// SetValue(3, 5) shows 3 of 5 stars.
        /// </summary>
        void IValueField<int, int>.SetValue(int key, int val)
        {
            this.numStars = val;
            this.activeValue = key;
        }

        /// <summary>
        /// The key is ignored; this returns the total star count.
        /// </summary>
        int IValueField<int, int>.GetValue(int key)
        {
            return this.numStars;
        }

        private void draw_value()
        {
            if (_stars)
            {
                _stars.countActive = _activeValue;
            }
        }
    }
}
