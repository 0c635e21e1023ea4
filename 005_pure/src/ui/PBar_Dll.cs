/*
 * Shows a value between minValue and maxValue with two RectTransforms, an over bar and a base bar.
 * Each bar is sized by anchors along the direction's axis, or by fillAmount when its PImage_Dll is
 * Filled. In play mode, setting value animates according to tweenMode: an increase snaps the base
 * bar to the new ratio and tweens the over bar up to it, and a decrease snaps the over bar and
 * tweens the base bar down. SetValue, direction changes and OnEnable redraw both bars at once and
 * stop any tween. Parent containers and images are cached lazily and re-cached after either rect
 * is reassigned.
 */
using pure.utils.events;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace pure.ui
{
    /// <summary>
    /// 资源条也可以做为xlua 反射layout时判定用
    /// </summary>
    /// <remarks>
    /// 目前此控件用于val值, 用于读取值
    /// </remarks>
    [LuaCallCSharp]
    public abstract class PBar_Dll : UIBehaviour
    {
        

        /// <summary>
        /// A flags set; tweenMode keeps its default 0 unless assigned, which means no change is
        /// animated.
        /// </summary>
        [Flags]
        public enum TweenMode
        {
            Increase = 1,
            Decrease = 2,
        }

        /// <summary>
        /// Not serialized, so it starts at the first enum value (LeftToRight) and changes only
        /// through the direction setter.
        /// </summary>
        private Slider.Direction _direction;
        [NonSerialized]
        public TweenMode tweenMode;
        /// <summary>
        /// 绘制变化效果时间
        /// </summary>
        [NonSerialized]
        public float tweenDuraton = 0.5f;
        [SerializeField]
        private RectTransform _overRect;
        [SerializeField]
        private RectTransform _baseRect;
        /// <summary>
        /// 方向
        /// </summary>
        public Slider.Direction direction
        {
            get
            {
                return _direction;
            }
            set
            {
                if (_direction != value)
                {
                    _direction = value;
                    draw_no_tween();
                }
            }
        }
        /// <summary>
        /// 实际需要绘制框的坐标轴，和方向不一致
        /// </summary>
        private int axis { get { return _direction == Slider.Direction.LeftToRight || _direction == Slider.Direction.RightToLeft ? 0 : 1; } }
        /// <summary>
        /// 是否反向显示
        /// </summary>
        private bool reverseValue { get { return _direction == Slider.Direction.RightToLeft || _direction == Slider.Direction.TopToBottom; } }
        [NonSerialized]
        public float maxValue = 1;
        /// <summary>
        /// With the default range 0 to 1, the bar starts at ratio 0.5.
        /// </summary>
        private float _value = 0.5f; 
        /// <summary>
        /// 悬浮条
        /// </summary>
        public RectTransform overRect { get{ return _overRect;}set{ _overRect = value; _referenceCached = false;} }
        /// <summary>
        /// 底条
        /// </summary>
        public RectTransform baseRect { get { return _baseRect; } set { _baseRect = value; _referenceCached = false; } } 
        /// <summary>
        /// 值:minValue - maxValue
        /// </summary>
        public float normalizedValue
        {
            get
            {
                // Equal bounds would make the range zero, so the ratio is reported as 0.
                if (Mathf.Approximately(minValue, maxValue))
                    return 0;
                return Mathf.InverseLerp(minValue, maxValue, _value);
            }
            set
            {
                // Goes through the value setter, so clamping, rounding and tweening apply.
                this.value = Mathf.Lerp(minValue, maxValue, value);
            }
        }

        [NonSerialized]
        public bool wholeNumber;

        [NonSerialized]
        public float minValue;
        /// <summary>
        /// 值 minValue - maxValue
        /// </summary>
        public float value
        {
            get { return _value; }
            set
            {
                // Clamping and rounding happen before the equality test, so delta is measured from
                // clamped values; e.g. range 0 to 10 at 4, setting 12 stores 10 with delta 6.
                value = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumber)
                    value = Mathf.Round(value);
                if (value.Equals(_value))
                    return;
                var delta = value - _value;

                _value = value; 
                draw_ratio(delta);
            }
        }
        /// <summary>
        /// Same normalisation as the value setter, but always redraws without animation.
        /// </summary>
        public void SetValue(Single val)
        {
            val = Mathf.Clamp(val, minValue, maxValue);
            if (wholeNumber)
                val = Mathf.Round(val);
            
            if (_value.Equals(val))
                return;
            
            _value = val;
            draw_no_tween();
        }

        

        protected override void OnEnable()
        {
            base.OnEnable();
            draw_no_tween();
        }

        TweenRunner<FloatTween> _tweener = new TweenRunner<FloatTween>();
        private RectTransform _overContainerRect;
        private PImage_Dll _overImage;
        private RectTransform _baseContainerRect;
        private PImage_Dll _baseImage;

        private bool _referenceCached;
        /// <summary>
        /// Runs the lookups only when the cache flag is false; the overRect and baseRect setters
        /// clear it.
        /// </summary>
        private void ensure_reference()
        {
            if (!_referenceCached)
            {
                cache_reference(_baseRect, ref _baseContainerRect, out _baseImage);
                cache_reference(_overRect, ref _overContainerRect, out _overImage);
                _referenceCached = true;
            }
        }

        /// <summary>
        /// The parent is passed by ref, so a bar with no parent keeps whatever container was cached
        /// before. The cast requires the parent to be a RectTransform.
        /// </summary>
        private static void cache_reference(RectTransform rt, ref RectTransform parent, out PImage_Dll img)
        {
            //缓存框 
            if (rt)
            {
                var trans = rt.transform;
                img = rt.GetComponent<PImage_Dll>();
                if (trans.parent)
                    parent = ((RectTransform)rt.transform.parent).GetComponent<RectTransform>();
            }
            else
            {
                parent = null;
                img = null;
            }
        }


        /// <summary>
        /// 绘制平滑曲线
        /// </summary>
        /// <param name="delta"></param>
        private void draw_ratio(Single delta)
        {
            // Outside play mode, changes are always drawn at once.
            if (!Application.isPlaying)
            {
                draw_no_tween();
                return;
            }
            if (delta > 0)
            {
                if ((tweenMode & TweenMode.Increase) != 0)
                    draw_tween(delta);
                else
                    this.draw_no_tween();
            }
            else if (delta < 0)
            {
                if ((tweenMode & TweenMode.Decrease) != 0)
                    draw_tween(delta);
                else
                    this.draw_no_tween();
            }
        }

        private bool _tweenbar;
        /// <summary>
        /// 增加值
        /// </summary>
        private void draw_tween(Single delta)
        {
            ensure_reference();
            _tweener.Init(this);
            {
                // step turns value units into a ratio; e.g. range 0 to 200 moving from 50 to 150
                // gives delta 0.5, target 0.75 and a tween from 0.25.
                var step = 1 / (maxValue - minValue);
                delta = delta * step;
                var target = (_value - minValue) * step;
                
                //始化底条到值括号
                if (delta > 0)
                {
                    // On an increase, the base bar jumps to the target and _tweenbar makes
                    // set_bar_ratio move the over bar; on a decrease, the roles are swapped.
                    update_graphic(_baseContainerRect, _baseRect, _baseImage, target, this.reverseValue, axis);
                    _tweenbar = true;
                }
                else
                {
                    update_graphic(_overContainerRect, _overRect, _overImage, target, this.reverseValue, axis);
                    _tweenbar = false;
                }

                var info = new FloatTween();
                info.duration = tweenDuraton;
                info.startValue = target - delta;
                info.targetValue = target;

                // Each tween step hands the current ratio to set_bar_ratio.
                info.AddOnChangedCallback(set_bar_ratio);

                _tweener.StartTween(info);
            }
        }

        private void set_bar_ratio(Single d)
        {
            if (_tweenbar)
                update_graphic(_overContainerRect, _overRect, _overImage, d, this.reverseValue, axis);
            else
                update_graphic(_baseContainerRect, _baseRect, _baseImage, d, this.reverseValue, axis);

        }
        private void draw_no_tween()
        {
            ensure_reference();
            // The tween is stopped first so later tween steps do not overwrite the instant ratio.
            _tweener.StopTween();
            var ratio = normalizedValue;

            update_graphic(_overContainerRect, _overRect, _overImage, ratio, this.reverseValue, axis);
            update_graphic(_baseContainerRect, _baseRect, _baseImage, ratio, this.reverseValue, axis);

        }
        /// <summary>
        /// Does nothing without a container. A Filled image only gets fillAmount. Otherwise, the
        /// other axis stays stretched from 0 to 1 and only anchors change, not offsets.
        /// </summary>
        private static void update_graphic(RectTransform container, RectTransform bar, PImage_Dll img, Single ratio, Boolean reverse, Int32 axis)
        {
            if (container)
            {
                var mark = Vector2.zero;
                var zero = Vector2.one;
                if (img && img.type == Image.Type.Filled)
                {
                    img.fillAmount = ratio;
                }
                else
                {
                    if (bar)
                    {
                        // E.g. ratio 0.3: LeftToRight gives anchors (0,0)-(0.3,1), and RightToLeft
                        // gives (0.7,0)-(1,1).
                        if (reverse)
                            mark[axis] = 1 - ratio;
                        else
                            zero[axis] = ratio;
                        bar.anchorMin = mark;
                        bar.anchorMax = zero;

                    }
                    
                }
            }
        }
        #region lua utils
        public Text textfield;
        #endregion
    }
}
