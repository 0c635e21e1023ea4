/*
 * Tints a UI subtree by pushing a combined colour into CanvasRenderers. Setting color, or an
 * animation update, recomputes the combined colour and walks the children. A child carrying its
 * own group recomputes itself and shields its subtree from this walk.
 */
using pure.utils.color;
using UnityEngine;

namespace pure.ui
{

    public abstract class UIColorGroup_Dll : MonoBehaviour
    {
        [SerializeField]
        Color _color = Color.white;

        Color _multiColor = Color.white;

        private Transform _transform;
        public Color color
        {
            get
            {
                return _color;
            }

            set
            {
                if (_color != value)
                {
                    _color = value;
                    UpdateColor();
                }
            }
        }

        void UpdateColor()
        {
            if (!_transform)
            {
                _transform = this.transform;

            }
            CalcMultiple();
            for (int i = 0, max = _transform.childCount; i < max; i++)
            {
                UpdateChildren(_color, _transform.GetChild(i));
            }
            var _cr = _transform.GetComponent<CanvasRenderer>();
            if (_cr)
            {
                _cr.SetColor(_multiColor);
            }
        }

        /// <summary>
        /// Renderers get the passed colour multiplied by _multiColor. Recursion stops at a nested
        /// group, which then recomputes from its own parents.
        /// </summary>
        void UpdateChildren(Color c, Transform t)
        {
            var _child = t.GetComponent<UIColorGroup_Dll>();
            if (_child)
            {
                _child.UpdateColor();
                return;
            }
            var cr = t.GetComponent<CanvasRenderer>();
            if (cr)
            {
                cr.SetColor(c * _multiColor);
            }
            for (int i = 0, max = t.childCount; i < max; i++)
            {
                UpdateChildren(_color, t.GetChild(i));
            }
        }

        /// <summary>
        /// Mixes this group's colour, through ColorUtils.Mix, with the colour of each group
        /// GetComponentsInParent returns, and that list includes this component itself.
        /// </summary>
        void CalcMultiple()
        {
            var groups = this.GetComponentsInParent<UIColorGroup_Dll>();
            _multiColor = _color;
            for (int i = 0; i < groups.Length; i++)
            {
                _multiColor = ColorUtils.Mix(_multiColor, groups[i]._color);
            }
        }

        /// <summary>
        /// Animation writes serialized fields such as _color directly, skipping the setter, so the
        /// tint is reapplied here.
        /// </summary>
        protected void OnDidApplyAnimationProperties()
        {
            UpdateColor();
        }
    }

}
