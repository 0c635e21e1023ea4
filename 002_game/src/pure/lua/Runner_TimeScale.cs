/*
 * Scales game time for a set span. The constructor adds an IOLock blocker to SceneManager, and
 * Start runs a scene-lifetime coroutine. That coroutine adds a TimeScalar entry, waits out the
 * duration in unscaled Unity time, then removes the blocker.
 */
using game.mono.manager;
using pure.utils.memory;
using pure.utils.task;
using XLua;
// ReSharper disable InconsistentNaming

namespace pure.lua
{
    public class Runner_TimeScale : IControlBlocker
    {
        private readonly float _scale;
        private readonly float _duration;
        private bool _removed;

        internal Runner_TimeScale(float scale, float duration)
        {
            _scale = scale;
            _duration = duration;
            SceneManager.AddLocker(this);
        }

        internal void Start()
        {
            CoroutineTask.StartCoroutine(process(), LifeMode.SceneLife);
        }

        private System.Collections.IEnumerator process()
        {
            // The scalar's expiry is set on the ticker's SystemTime clock. The loop below counts
            // unscaled Unity seconds instead, so the new scale cannot slow the wait.
            ticker.TimeScalar.Add(new ticker.TimeScalar {
                scalar = _scale,
                duetime = ticker.SystemTime.GetTime() + _duration
            });
            var due = UnityEngine.Time.unscaledTime + _duration;
            while (true) {
                if (UnityEngine.Time.unscaledTime > due) {
                    break;
                }
                yield return null;
            }
            remove_locker();
        }

        private void remove_locker()
        {
            // Keeps RemoveLocker to a single call per runner.
            if (_removed) return;
            _removed = true;
            SceneManager.RemoveLocker(this);
        }

        #region Implementation of IControlBlocker

        public SceneSpecialMode sceneMode {
            get { return SceneSpecialMode.IOLock; }
        }
        #endregion
    }
}
