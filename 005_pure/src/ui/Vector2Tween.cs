using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace pure.ui
{
    /// <summary>
    /// Struct with a reference field. Copies made after a listener is added share its listeners; a
    /// copy made before gets none.
    /// </summary>
    public struct Vector2Tween : ITweenValue
    {
        public class VectorTweenCallback : UnityEngine.Events.UnityEvent<Vector2>
        {
        }

        private VectorTweenCallback _target;

        /// <summary>
        /// Starting value for the tween.
        /// </summary>
        public Vector2 startValue { get; set; }

        /// <summary>
        /// Finishing value for the tween.
        /// </summary>
        public Vector2 targetValue { get; set; }

        /// <summary>
        /// Duration for the tween to complete its animation.
        /// </summary>
        public float duration { get; set; }

        /// <summary>
        /// Should the tween animation respect Time.scale.
        /// </summary>
        public bool ignoreTimeScale { get; set; }

        /// <summary>
        /// Tween the value.
        /// </summary>
        /// <param name="floatPercentage">Percentage (0-1) that the tween has completed.</param>
        public void TweenValue(float floatPercentage)
        {
            // Without a listener nothing is computed.
            if (!ValidTarget()) return;
            // Lerp clamps the percentage to 0..1. For example, start (0,0), target (10,20) and
            // 0.25 give (2.5,5).
            var newValue = Vector2.Lerp(startValue, targetValue, floatPercentage);
            _target.Invoke(newValue);
        }

        /// <summary>
        /// Add an on changed listener to the tween.
        /// </summary>
        /// <param name="callback">Delegate that that will be added.</param>
        public void AddOnChangedCallback(UnityEngine.Events.UnityAction<Vector2> callback)
        {
            // The listener list is created when the first callback is added.
            if (_target == null)
                _target = new VectorTweenCallback();

            _target.AddListener(callback);
        }

        /// <summary>
        /// Ignore Time.scale.
        /// </summary>
        /// <returns>Should the tween animation respect Time.scale.</returns>
        public bool GetIgnoreTimescale()
        {
            return ignoreTimeScale;
        }

        /// <summary>
        /// Duration for the tween to complete its animation.
        /// </summary>
        /// <returns>Targeted animation duration.</returns>
        public float GetDuration()
        {
            return duration;
        }

        /// <summary>
        /// Is this tween valid and should it be updated.
        /// </summary>
        /// <returns>Is the target out of scope.</returns>
        public bool ValidTarget()
        {
            return _target != null;
        }
    }
}
