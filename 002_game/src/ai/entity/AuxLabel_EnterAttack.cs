/*
 * A one-shot label shown when an entity enters attack. When the Prefab invalidation flag is set,
 * OnDraw takes a pooled instance and builds an enumerator that OnUpdate steps once per update
 * until it ends. The label is visible only while the public active flag is set. Finishing the
 * animation, or leaving the label, clears that flag.
 */
using System.Collections;
using pure.utils.animation;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;

namespace game.ai.entity
{
    public class AuxLabel_EnterAttack : LabelBase
    {
        private readonly GameObject _prefab;
        private IEnumerator _runner;

        /// <summary>
        /// Set from outside to show the label; cleared when playback ends and on OnExit.
        /// </summary>
        public bool active;

        public AuxLabel_EnterAttack(GameObject prefab)
        {
            _prefab = prefab;
        }

        protected override void OnDraw()
        {
            if (IsInvalidate(InvalidateType.Prefab))
            {
                draw_style();
            }
        }

        private void draw_style()
        {
            if (transform)
            {
                GameObjectPool.Back(transform.gameObject);
            }

            if (_prefab)
            {
                var go = GameObjectPool.Get(_prefab, LifeMode.LongLife);
                transform = go.GetComponent<RectTransform>();
                go.SetActive(true);
                go.name = "label_" + entity.name;
                // Replaces any running enumerator, so a rebuild restarts playback on the new
                // instance.
                _runner = play_anim(go);
            }
        }

        /// <summary>
        /// With an Animation component, all clips play in StopAll mode until the play process
        /// finishes. Without one, it waits just over 3 seconds of unscaled time, so a zero
        /// timeScale does not stall it. Either path ends by clearing active.
        /// </summary>
        private IEnumerator play_anim(GameObject go)
        {
            var anim = go.GetComponent<Animation>();
            if (anim)
            {
                var play = anim.PlayProcess(PlayMode.StopAll);
                while (play.MoveNext()) yield return null;
                active = false;
            }
            else
            {
                var start = Time.unscaledTime;
                while (true)
                {
                    var now = Time.unscaledTime;
                    if (now - start > 3.0f)
                    {
                        break;
                    }

                    yield return null;
                }

                active = false;
            }
        }

        protected override void OnEnter()
        {
        }

        protected override void OnUpdate(double now)
        {
            // Each update advances the enumerator one step. When MoveNext returns false the run is
            // finished, so the runner is dropped and later updates do nothing.
            if (_runner != null && !_runner.MoveNext())
            {
                _runner = null;
            }
        }

        protected override void OnExit()
        {
            active = false;
        }

        /// <summary>
        /// Requires both the base condition and active.
        /// </summary>
        protected override bool shouldRender => base.shouldRender && active;
    }
}
