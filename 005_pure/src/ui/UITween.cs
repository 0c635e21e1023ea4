/*
 * Builds tweens for one UI element from serialized descriptions and runs them together as a group.
 * Each UITweenData picks one property kind from its flags, takes the target's current value as one
 * endpoint and its own value as the other, and on each step writes back only the flagged axes.
 * UITween_Dll gets the RectTransform, CanvasGroup and UIColorGroup_Dll in Awake, hands them to
 * every entry, and joins the resulting tweens into a TweenGroup. Start caches the initial rect,
 * alpha and color, which OnDisable restores after stopping.
 */
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;

namespace pure.ui {
    [XLua.LuaCallCSharp]
    [System.Serializable]
    public class UITweenData {
        [pure.refactor.attributes.EnumFlag] 
        public UITweenParameter parameter = UITweenParameter.X | UITweenParameter.Y;
        public pure.utils.tween.TweenTargetMode mode;
        public float value;
        public Color color;
        public AnimationCurve curve;
        public EaseType ease;
        public Vector3 vector = Vector3.zero;
        public bool offset;
        public bool useLocal;
        public bool useShortestPath;
        public float delay;
        public int loop;
        public float duration = 0.5f;
        public TweenWrapMode loopType = TweenWrapMode.Loop;
        [System.NonSerialized]
        public RectTransform transform;
        [System.NonSerialized]
        public CanvasGroup canvasGroup;
        [System.NonSerialized]
        public UIColorGroup_Dll colorGroup;

        /// <summary>
        /// Only the first matching kind is built, in the order position, scale, rotation, alpha,
        /// color, so flags X | Alpha give only a position tween. Returns null when no flag matches
        /// or the needed target is missing.
        /// </summary>
        public TweenCore GetTween() {
            TweenCore tw = null;
            if (IsOr(UITweenParameter.X, UITweenParameter.Y))
                tw = GetPosition();
            else if (IsOr(UITweenParameter.ScaleX, UITweenParameter.ScaleY))
                tw = GetScale();
            else if (IsOr(UITweenParameter.RotateZ))
                tw = GetRotate();
            else if (IsOr(UITweenParameter.Alpha))
                tw = GetAlpha();
            else if (IsOr(UITweenParameter.Color))
                tw = GetColor();

            if (tw != null)
                tw.SetCurve(curve)
                    .SetEaseType(ease)
                    .SetDelay(delay)
                    .SetLoopType(loopType)
                    .SetLoopCount(loop)
                    .SetDuration(duration)
                    .SetEndRelative(offset);

            return tw;
        }

        TweenCore GetPosition() {
            if (!transform) return null;
            TweenLite<Vector3> tw = TweenLite<Vector3>.Obtain();
            Vector2 cur = transform.anchoredPosition;
            // With From, the tween runs from the current value to vector; otherwise from vector
            // back to the current value. The current value is read when the tween is built.
            if (mode == TweenTargetMode.From)
                tw.SetStartValue(new Vector3(cur.x, cur.y)).SetEndValue(vector);
            else
                tw.SetStartValue(vector).SetEndValue(new Vector3(cur.x, cur.y));
            // OnExecute returns the tween used from here on.
            tw = tw.OnExecute(OnPositionUpdate);
            return tw;
        }

        private void OnPositionUpdate(Vector3 v) {
            if (!transform) return;
            // Unflagged axes keep the value read at each step, so changes made elsewhere to those
            // axes are kept.
            Vector3 p = transform.anchoredPosition;//坐标原点一致为相对自身，否则相对父节点
            if (IsOr(UITweenParameter.X))
                p.x = v.x;
            if (IsOr(UITweenParameter.Y))
                p.y = v.y;
            transform.anchoredPosition = p;
        }

        TweenCore GetScale() {
            if (!transform) return null;
            TweenLite<Vector3> tw = TweenLite<Vector3>.Obtain();
            Vector3 cur = transform.localScale;
            if (mode == TweenTargetMode.From)
                tw.SetStartValue(cur).SetEndValue(vector);
            else
                tw.SetStartValue(vector).SetEndValue(cur);
            tw = tw.OnExecute(OnScaleUpdate);
            return tw;
        }

        private void OnScaleUpdate(Vector3 v) {
            if (!transform) return;
            Vector3 p = transform.localScale;
            if (IsOr(UITweenParameter.ScaleX))
                p.x = v.x;
            if (IsOr(UITweenParameter.ScaleY))
                p.y = v.y;
            transform.localScale = p;
        }

        TweenCore GetRotate() {
            if (!transform) return null;
            TweenLite<Vector3> tw = TweenLite<Vector3>.Obtain();
            // useLocal selects local or world Euler angles, both for this start value and for the
            // write-back in OnRotateUpdate.
            Vector3 cur = useLocal ? transform.localEulerAngles : transform.eulerAngles;
            if (mode == TweenTargetMode.From)
                tw.SetStartValue(cur).SetEndValue(vector);
            else
                tw.SetStartValue(vector).SetEndValue(cur);
            // useShortestPath switches from the plain Vector3Interpolator to EulerInterpolator.
            var ip = useShortestPath ? (Interpolator<Vector3>) EulerInterpolator.instance : Vector3Interpolator.instance;
            tw = tw.OnExecute(OnRotateUpdate).SetInterpolator(ip);

            return tw;
        }

        private void OnRotateUpdate(Vector3 v) {
            if (!transform) return;
            var angle = useLocal ? transform.localEulerAngles : transform.eulerAngles;
            // Only z is driven; x and y keep the angles read at each step.
            if (IsOr(UITweenParameter.RotateZ))
                angle.z = v.z;
            if (useLocal)
                transform.localEulerAngles = angle;
            else
                transform.eulerAngles = angle;
        }

        TweenCore GetAlpha() {
            if (!canvasGroup)
                return null;
            TweenLite<float> tw = TweenLite<float>.Obtain();
            if (mode == TweenTargetMode.From)
                tw.SetStartValue(canvasGroup.alpha).SetEndValue(value);
            else
                tw.SetStartValue(value).SetEndValue(canvasGroup.alpha);
            tw = tw.OnExecute(OnAlphaUpdate);
            return tw;
        }

        private void OnAlphaUpdate(float a) {
            if (canvasGroup)
                canvasGroup.alpha = a;
        }

        TweenCore GetColor() {
            if (!colorGroup)
                return null;
            TweenLite<Color> tw = TweenLite<Color>.Obtain();
            Color cur = colorGroup.color;

            if (mode == TweenTargetMode.From)
                tw.SetStartValue(cur).SetEndValue(color);
            else
                tw.SetStartValue(color).SetEndValue(cur);
            // Each color tween gets its own ColorInterpolator.
            tw = tw.OnExecute(OnColorUpdate).SetInterpolator(new ColorInterpolator());
            return tw;
        }

        private void OnColorUpdate(Color c) {
            if (colorGroup)
                colorGroup.color = c;
        }

        /// <summary>
        /// True when parameter shares any bit with any argument.
        /// </summary>
        bool IsOr(params UITweenParameter[] arg) {
            int len = arg.Length;
            for (int i = 0; i < len; i++)
            {
                if ((parameter & arg[i]) != 0)
                    return true;                
            }
            return false;
        }
    }

    public abstract class UITween_Dll : MonoBehaviour {
        private RectTransform _transform;
        private CanvasGroup _canvasGroup;
        private UIColorGroup_Dll _colorGroup;
        private TweenGroup _tweener;
        /// <summary>
        /// Each entry adds at most one tween to the group.
        /// </summary>
        public UITweenData[] datas = new UITweenData[0];
        public bool playOnAwake;
        public TweenGroupMode groupMode = TweenGroupMode.Concurrent;
        public TweenWrapMode loopType;
        public int loop;
        public float delay;
        public float duration = 0.5f;

        public bool isPlaying {
            // Set while a group exists, and cleared by completion, Stop or a new CreateTweener.
            get { return _tweener != null; }
        }

        // Awake comes before OnEnable, whose Play needs the targets.
        protected void Awake() {
            if (!_transform)
                _transform = GetComponent<RectTransform>();
            if (!_canvasGroup)
                _canvasGroup = GetComponent<CanvasGroup>();
            if (!_colorGroup)
                _colorGroup = GetComponent<UIColorGroup_Dll>();
        }

        protected void Start() {
            // These cached values are what Restore writes back when the component is disabled.
            this.Cache();
        }

        private RectData _cacheRect;
        private float _cacheAlpha;
        private Color _cacheColor;

        public void Cache() {
            if (_transform)
                _cacheRect = RectData.Cache(_transform);
            if (_canvasGroup)
                _cacheAlpha = _canvasGroup.alpha;
            if (_colorGroup)
                _cacheColor = _colorGroup.color;
        }

        public void Restore() {
            RectData.Restore(_transform, _cacheRect);
            if (_canvasGroup)
                _canvasGroup.alpha = _cacheAlpha;
            if (_colorGroup)
                _colorGroup.color = _cacheColor;
        }

        protected void OnEnable() {
            if (playOnAwake)
                Play();
        }

        public TweenGroup CreateTweener() {
            // Any previous group is released first, so a component holds one group at a time.
            KillPrev();
            if (datas.Length == 0) return null;
            _tweener = new TweenGroup();
            for (int i = 0, len = datas.Length; i < len; i++) {
                UITweenData item = datas[i];
                item.transform = _transform;
                item.canvasGroup = _canvasGroup;
                item.colorGroup = _colorGroup;
                TweenCore tw = item.GetTween();
                if (tw != null) {
                    _tweener.ApendTween(tw);
                    // A component duration above zero replaces each entry's duration. A delay of
                    // zero or more replaces each entry's delay, and the same delay is set on the
                    // group: delay 0.2 gives every tween 0.2 and the group 0.2.
                    if (duration > 0) tw.duration = duration;
                    if (delay >= 0)
                        tw.delay = delay;
                }
            }
            _tweener.SetDelay(delay).SetLoopCount(loop).SetLoopType(loopType).SetMode(groupMode);
            // OnComplete clears _tweener, so isPlaying turns false and Play can start again.
            _tweener.SetAutoCleanup(true);
            _tweener.OnComplete(OnComplete);
            return _tweener;
        }

        public void Play() {
            // A running group is not restarted; call Stop first to replay from the start.
            if (isPlaying)
                return;
            KillPrev();
            CreateTweener();
            if (_tweener != null)
                _tweener.Play();
        }

        void OnComplete(TweenCore t) {
            _tweener = null;
        }

        void KillPrev() {
            if (_tweener != null)
                _tweener.Release();
            _tweener = null;
        }

        public void Stop() {
            KillPrev();
        }

        protected void OnDisable() {
            // The group is released before restoring, so the cached values are the last ones
            // written.
            Stop();
            Restore();
        }

        protected void OnDestroy() {
            Stop();
        }
    }
}
