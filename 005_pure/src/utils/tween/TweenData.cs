/*
 * Builds one property tween for a Transform or CanvasGroup from serialized settings, and writes
 * each interpolated value back onto that target. GetTween checks the parameter flags in a fixed
 * priority: position, then scale, then rotation, then alpha. The matching builder captures the
 * target's current value as one end of the tween and the configured vector or value as the other,
 * and GetTween then applies the shared timing and easing settings. Per-frame callbacks overwrite
 * only the flagged axes, and the completion callbacks can put back the value captured at build
 * time. Listener registration is forwarded to a private SimpleEvent.
 */
namespace pure.utils.tween {
    using System;
    using UnityEngine;
    using pure.utils.tween.calc;
    using pure.utils.events.simple;
    using pure.refactor.attributes;
    using XLua;

    [Serializable]
    [LuaCallCSharp]
    public class TweenData : IEventDispatcher, IEventInvoker {
        /// <summary>
        /// With Type1_From the captured current value is the start and vector or value is the end;
        /// any other mode swaps the two.
        /// </summary>
        public TweenTargetMode mode;
        /// <summary>
        /// These flags choose both the kind of tween GetTween builds and the axes the update
        /// callbacks write. With this default, the X flag makes GetTween build a position tween, so
        /// RotateY and RotateZ have no effect.
        /// </summary>
        [EnumFlag]
        public TweenParamater parameter = TweenParamater.X | TweenParamater.RotateY | TweenParamater.RotateZ;
        /// <summary>
        /// Used only by the alpha tween; the position, scale and rotation tweens use vector
        /// instead.
        /// </summary>
        public float value;
        public AnimationCurve curve;
        public EaseType ease;

        public bool offset = false;
        public bool useLocal;
        public bool useShortestPath = false;

        public float duration = 0.5f;
        public float delay = 0;
        public TweenWrapMode loopType = TweenWrapMode.Loop;
        public int loop;

        /// <summary>
        /// Fixed end of position, scale and rotation tweens; whether it is the start or the end
        /// depends on mode.
        /// </summary>
        public Vector3 vector = Vector3.zero;
        /// <summary>
        /// Not serialized, so transform and canvasGroup must be assigned at runtime before
        /// GetTween, or the builders return null.
        /// </summary>
        [NonSerialized]
        public Transform transform = null;
        [NonSerialized]
        public CanvasGroup canvasGroup = null;

        /// <summary>
        /// When set, each completion callback writes back the value captured when the tween was
        /// built.
        /// </summary>
        public bool restoreAsComplete = false;

        /// <summary>
        /// Shared by the position, scale and rotation builders, so a later GetTween call replaces
        /// the value an earlier tween would restore.
        /// </summary>
        private Vector3 _cacheVector;

        /// <summary>
        /// Returns null when no flag group matches or the needed target is missing; the null check
        /// skips the settings chain in that case.
        /// </summary>
        public TweenCore GetTween() {
            TweenCore tween = null;
            if(is_or(TweenParamater.X, TweenParamater.Y, TweenParamater.Z)) {
                tween = GetPosition();
            } else if(is_or(TweenParamater.ScaleX, TweenParamater.ScaleY, TweenParamater.ScaleZ)) {
                tween = get_scale();
            } else if(is_or(TweenParamater.RotateX, TweenParamater.RotateY, TweenParamater.RotateZ)) {
                tween = get_rotate();
            } else if(is_or(TweenParamater.Alpha)) {
                tween = get_alpha();
            }
            if(tween != null)
            tween.SetCurve(curve)
                .SetEaseType(ease)
                .SetDelay(delay)
                .SetLoopType(loopType)
                .SetLoopCount(loop)
                .SetDuration(duration)
                .SetEndRelative(offset)
            ;
            return tween;
        }

        private TweenCore GetPosition() {
            // Unity's bool conversion also treats a destroyed Transform as missing.
            if(!transform)return null;
            TweenLite<Vector3> tween = TweenLite<Vector3>.Obtain();
            // A RectTransform tweens anchoredPosition and ignores useLocal; the Vector2 is widened
            // to a Vector3 with z set to 0.
            var rectTransform = transform as RectTransform;
            if(rectTransform && (UnityEngine.Object)rectTransform != null) {
                Vector2 position = rectTransform.anchoredPosition;
                if(mode == TweenTargetMode.Type1_From) {
                    tween.SetStartValue(position).SetEndValue(vector);
                } else {
                    tween.SetStartValue(vector).SetEndValue(position);
                }
                _cacheVector = position;
            } else {
                Vector3 position = useLocal ? transform.localPosition : transform.position;
                if(mode == TweenTargetMode.Type1_From) {
                    tween.SetStartValue(position).SetEndValue(vector);
                } else {
                    tween.SetStartValue(vector).SetEndValue(position);
                }
                _cacheVector = position;
            }

            // The tween variable is reassigned from the chain, so the returned object is whatever
            // OnExecute and OnComplete hand back.
            tween = tween.OnExecute(OnPositionUpdate)
                        .OnComplete(OnPositionComplete);

            return tween;
        }
        /// <summary>
        /// Rereads the live position every call and replaces only the flagged axes. For example,
        /// with only X flagged, tween value (5,3,0) and the transform at (1,2,4), the result is
        /// (5,2,4).
        /// </summary>
        private void OnPositionUpdate(Vector3 v) {
            if(!transform) return;
            var rectTransform = transform as RectTransform;
            Vector3 position;
            if(rectTransform && (UnityEngine.Object)rectTransform!=null) {
                position = rectTransform.anchoredPosition;
            } else {
                position = useLocal ? transform.localPosition : transform.position;
            }
            if(is_or(TweenParamater.X)) {
                position.x = v.x;
            }
            if(is_or(TweenParamater.Y)) {
                position.y = v.y;
            }
            if(is_or(TweenParamater.Z)) {
                position.z = v.z;
            }

            // Storing into anchoredPosition drops z, so the Z flag has no visible effect on a
            // RectTransform.
            if(rectTransform && (UnityEngine.Object)rectTransform != null) {
                rectTransform.anchoredPosition = position;
            } else if(useLocal) {
                transform.localPosition = position;
            } else {
                transform.position = position;
            }
        }
        /// <summary>
        /// Restores the position read in GetPosition, not the value at the moment the tween starts
        /// after any delay.
        /// </summary>
        void OnPositionComplete(TweenCore t) {
            if(!transform || !restoreAsComplete) return;
            var rectTransform = transform as RectTransform;
            if(rectTransform && (UnityEngine.Object)rectTransform != null) {
                rectTransform.anchoredPosition = _cacheVector;
            } else if(useLocal) {
                transform.localPosition = _cacheVector;
            } else {
                transform.position = _cacheVector;
            }
        }

        /// <summary>
        /// Always uses localScale, whatever useLocal says.
        /// </summary>
        private TweenCore get_scale() {
            if(!transform)return null;
            TweenLite<Vector3> tween = TweenLite<Vector3>.Obtain();
            Vector3 scale = transform.localScale;
            if(mode == TweenTargetMode.Type1_From) {
                tween.SetStartValue(scale).SetEndValue(vector);
            } else {
                tween.SetStartValue(vector).SetEndValue(scale);
            }

            tween = tween.OnExecute(on_scale_update)
                        .OnComplete(OnScaleComplete)
            ;

            _cacheVector = scale;

            return tween;
        }

        /// <summary>
        /// Same per-axis merge as the position update, applied to localScale.
        /// </summary>
        private void on_scale_update(Vector3 v) {
            if(!transform) return;
            var scale = transform.localScale;
            if(is_or(TweenParamater.ScaleX)) {
                scale.x = v.x;
            }
            if(is_or(TweenParamater.ScaleY)) {
                scale.y = v.y;
            }
            if(is_or(TweenParamater.ScaleZ)) {
                scale.z = v.z;
            }
            transform.localScale = scale;
        }
        private void OnScaleComplete(TweenCore t) {
            if(!transform || !restoreAsComplete) return;
            transform.localScale = _cacheVector;
        }

        private TweenCore get_rotate() {
            if(!transform)return null;
            TweenLite<Vector3> tween = TweenLite<Vector3>.Obtain();
            Vector3 rotation = useLocal ? transform.localEulerAngles : transform.eulerAngles;
            if(mode == TweenTargetMode.Type1_From) {
                tween.SetStartValue(rotation).SetEndValue(vector);
            } else {
                tween.SetStartValue(vector).SetEndValue(rotation);
            }

            // EulerInterpolator is used when useShortestPath is set, otherwise
            // Vector3Interpolator; the choice is fixed when the tween is built.
            Interpolator<Vector3> interpolator = useShortestPath ? EulerInterpolator.instance : Vector3Interpolator.instance;
            tween = tween.OnExecute(on_rotate_update)
                        .SetInterpolator(interpolator)
                        .OnComplete(on_rotate_complete)
            ;

            _cacheVector = rotation;

            return tween;
        }

        /// <summary>
        /// Rereads the Euler angles every frame so that unflagged axes keep their current values.
        /// </summary>
        private void on_rotate_update(Vector3 v) {
            if(!transform) return;
            var rotation = useLocal ? transform.localEulerAngles : transform.eulerAngles;
            if(is_or(TweenParamater.RotateX)) {
                rotation.x = v.x;
            }
            if(is_or(TweenParamater.RotateY)) {
                rotation.y = v.y;
            }
            if(is_or(TweenParamater.RotateZ)) {
                rotation.z = v.z;
            }
            if(useLocal) {
                transform.localEulerAngles = rotation;
            } else {
                transform.eulerAngles = rotation;
            }
        }
        private void on_rotate_complete(TweenCore t) {
            if(!transform || !restoreAsComplete) return;
            if(useLocal) {
                transform.localEulerAngles = _cacheVector;
            } else {
                transform.eulerAngles = _cacheVector;
            }
        }

        /// <summary>
        /// Alpha captured by get_alpha for on_alpha_complete; kept apart from _cacheVector.
        /// </summary>
        private float _cacheFloat;
        /// <summary>
        /// Reached only when no position, scale or rotation flag is set.
        /// </summary>
        private TweenCore get_alpha() {
            if(!canvasGroup)return null;
            TweenLite<float> tween = TweenLite<float>.Obtain();
            if(mode == TweenTargetMode.Type1_From) {
                tween.SetStartValue(canvasGroup.alpha).SetEndValue(value);
            } else {
                tween.SetStartValue(value).SetEndValue(canvasGroup.alpha);
            }

            tween = tween.OnExecute(on_alpha_update)
                        .OnComplete(on_alpha_complete)
            ;

            _cacheFloat = canvasGroup.alpha;

            return tween;
        }
        /// <summary>
        /// Writes the whole alpha without checking flags, and skips the write once the CanvasGroup
        /// is gone.
        /// </summary>
        private void on_alpha_update(float a) {
            if(canvasGroup) {
                canvasGroup.alpha = a;
            }
        }
        private void on_alpha_complete(TweenCore t) {
            if(canvasGroup && restoreAsComplete) {
                canvasGroup.alpha = _cacheFloat;
            }
        }

        /// <summary>
        /// True only when every listed flag is set in parameter; with no arguments the loop never
        /// runs and the result is true.
        /// </summary>
        bool is_and(params TweenParamater[]arg) {
            int i,l;
            l = arg.Length;
            for(i = 0;i < l;i++) {
                if((parameter & arg[i]) == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True as soon as any listed flag is set in parameter; with no arguments the result is
        /// false.
        /// </summary>
        bool is_or(params TweenParamater[]arg) {
            int i,l;
            l = arg.Length;
            for(i = 0;i < l;i++) {
                if((parameter & arg[i]) != 0)
                    return true;
            }
            return false;
        }

        #region event dispatcher
        /// <summary>
        /// Holds the listeners added through AddListener; each method below forwards to it
        /// unchanged.
        /// </summary>
        SimpleEvent _event = new SimpleEvent();

        public void AddListener(Action action) {
            _event.AddListener(action);
        }
        public void RemoveListener(Action action) {
            _event.RemoveListener(action);
        }

        public void RemoveAllListeners() {
            _event.RemoveAllListeners();
        }
        #endregion
    }
}
