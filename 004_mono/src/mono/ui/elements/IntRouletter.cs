/*
 * Shows prefix followed by target scaled by an animatable 0 to 1 ratio in a Text, redrawing
 * whenever an animation applies properties to this object.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using pure.ui;

namespace mono.ui.elements {
    [ExecuteInEditMode]
    public sealed class IntRouletter : UIBehaviour, IValueField<int> {
        public string prefix = string.Empty;
        public int target = 100;
        public Text text;

        [Range(0f, 1f)]
        public float ratio;

        protected override void OnDidApplyAnimationProperties ()
        {
            draw_field();
        }

        private void draw_field()
        {
            // The cast truncates toward zero: target 100 and ratio 0.456 give 45.6, shown as 45.
            int cur = (int)(target * ratio);
            if (text) {
                text.text = string.Format("{0}{1}", prefix, cur.ToString());
            }
        }

        void IValueField<int>.SetValue (int val)
        {
            // Only stores the value; the label changes at the next draw_field call.
            target = val;
        }

        int IValueField<int>.GetValue ()
        {
            return target;
        }
    }
}
