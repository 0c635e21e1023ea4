using UnityEngine;

namespace pure.ui
{
    /// <summary>
    /// A float tween value for TweenRunner, the float form of Vector2Tween: each step hands
    /// Lerp(startValue, targetValue, percentage) to the listeners. Struct with a reference field:
    /// copies made after a listener is added share its listeners.
    /// </summary>
    public struct FloatTween : ITweenValue
    {
        public class FloatTweenCallback : UnityEngine.Events.UnityEvent<float>
        {
        }

        private FloatTweenCallback _target;

        public float startValue { get; set; }

        public float targetValue { get; set; }

        public float duration { get; set; }

        public bool ignoreTimeScale { get; set; }

        public void TweenValue(float floatPercentage)
        {
            if (!ValidTarget()) return;
            // Lerp clamps the percentage to 0..1.
            _target.Invoke(Mathf.Lerp(startValue, targetValue, floatPercentage));
        }

        public void AddOnChangedCallback(UnityEngine.Events.UnityAction<float> callback)
        {
            if (_target == null)
                _target = new FloatTweenCallback();

            _target.AddListener(callback);
        }

        public bool ValidTarget()
        {
            return _target != null;
        }
    }
}
