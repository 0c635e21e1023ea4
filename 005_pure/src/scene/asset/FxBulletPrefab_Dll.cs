/*
 * Unity effect component that drives a set of serialized particle systems and animations together.
 * Play restarts all of them at the current time scale, Stop halts them, and SetTimeScale changes
 * the particle simulation speed. Play(duration) also returns the GameObject to GameObjectPool once
 * the duration has elapsed. Null entries in either array are skipped.
 */
using System;
using System.Collections;
using UnityEngine;
using pure.utils.memory;
using pure.utils.task;

namespace pure.scene.asset
{
    public abstract class FxBulletPrefab_Dll : MonoBehaviour
    {
        [SerializeField] private Animation[] _animations = new Animation[0];

        [SerializeField] private ParticleSystem[] _particles = new ParticleSystem[0];

        [NonSerialized] public float timeScale = 1f;

        /// <summary>
        /// Each enable starts with the particles stopped. SetTimeScale(1f) changes speeds only if
        /// timeScale differs from 1.
        /// </summary>
        internal void OnEnable()
        {
            if (_particles != null)
                for (var i = 0; i < _particles.Length; i++)
                    if (_particles[i])
                        _particles[i].Stop();
            SetTimeScale(1f);
        }

        public void Stop()
        {
            if (_particles != null)
            {
                for (int i = 0, imax = _particles.Length; i < imax; i++)
                {
                    var item = _particles[i];
                    if (item)
                    {
                        item.Stop();
                    }
                }
            }

            if (_animations != null)
            {
                for (int i = 0, imax = _animations.Length; i < imax; i++)
                {
                    var item = _animations[i];
                    if (item)
                        item.Stop();
                }
            }
        }

        public void Play()
        {
            if (_particles != null)
            {
                for (int i = 0, imax = _particles.Length; i < imax; i++)
                {
                    var item = _particles[i];
                    if (item)
                    {
                        var main = item.main;
                        // Stopping before Play restarts a running system from the beginning, and
                        // setting the speed in between makes the restart run at timeScale.
                        // Play(false) plays only this system, not its children.
                        item.Stop();
                        main.simulationSpeed = timeScale;
                        item.Play(false);
                    }
                }
            }

            if (_animations != null)
            {
                for (int i = 0, imax = _animations.Length; i < imax; i++)
                {
                    if (_animations[i])
                    {
                        _animations[i].Stop();
                        _animations[i].Play();
                    }
                }
            }
        }

        public void SetTimeScale(float scale)
        {
            // Equal scales return early, so repeated calls with the same value touch no particle
            // systems. Animations are not affected by the scale.
            if (!this.timeScale.Equals(scale))
            {
                this.timeScale = scale;
                if (_particles != null)
                {
                    for (int i = 0, imax = _particles.Length; i < imax; i++)
                    {
                        var item = _particles[i];
                        if (item)
                        {
                            var main = item.main;
                            main.simulationSpeed = timeScale;
                        }
                    }
                }
            }
        }

        public void Play(float duration)
        {
            Play();
            StartCoroutine(delay_play(duration));
        }

        private IEnumerator delay_play(float due)
        {
            // Steps the delay enumerator once per frame on this component's own coroutine, so
            // deactivating the GameObject halts the countdown.
            var it = CoroutineTask.Delay(due);
            while (it.MoveNext()) yield return null;
            GameObjectPool.Back(gameObject);
        }

        /// <summary>
        /// Plays or stops the effects without changing the GameObject's active state.
        /// </summary>
        public void SetActive(bool val)
        {
            if (val)
                Play();
            else
                Stop();
        }
    }
}
