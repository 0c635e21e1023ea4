using System.Collections;
using UnityEngine;

namespace pure.ui
{
    /// <summary>
    /// Runs one ITweenValue at a time as a coroutine on the MonoBehaviour given to Init. Starting a
    /// tween stops the one running. Each frame hands the elapsed fraction of the duration (scaled
    /// or unscaled time, as the tween asks) to TweenValue, ending with exactly 1. When the host is
    /// inactive no coroutine can run, so the tween jumps to its end at once.
    /// </summary>
    public class TweenRunner<T> where T : struct, ITweenValue
    {
        private MonoBehaviour _host;
        private IEnumerator _tween;

        public void Init(MonoBehaviour coroutineContainer)
        {
            _host = coroutineContainer;
        }

        private static IEnumerator Start(T tweenInfo)
        {
            if (!tweenInfo.ValidTarget())
                yield break;

            var elapsed = 0f;
            while (elapsed < tweenInfo.duration)
            {
                elapsed += tweenInfo.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                tweenInfo.TweenValue(Mathf.Clamp01(elapsed / tweenInfo.duration));
                yield return null;
            }

            tweenInfo.TweenValue(1f);
        }

        public void StartTween(T info)
        {
            if (_host == null)
            {
                Debug.LogWarning("TweenRunner has no coroutine container; call Init first.");
                return;
            }

            StopTween();
            if (!_host.gameObject.activeInHierarchy)
            {
                info.TweenValue(1f);
                return;
            }

            _tween = Start(info);
            _host.StartCoroutine(_tween);
        }

        public void StopTween()
        {
            if (_tween == null) return;
            _host.StopCoroutine(_tween);
            _tween = null;
        }
    }
}
