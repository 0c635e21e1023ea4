/*
 * Keeps an entity wandering. Each round picks a random destination, either from an event area or
 * inside a circle around a center, searches a path to it, and walks the result with a pooled
 * MoveRunner_RVO. The search is an iterator held in _finding and advanced by Tick; while it is
 * pending, nothing else is ticked. Once the entity is moving, Tick starts a new search when the
 * entity seems stuck. On arrival it either finishes (isOnce) or begins another round. Set and one
 * Preset overload must be called before Enter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using game.ai.entity;
using game.mono.area;
using game.mono.data;
using game.mono.mono;
using game.physic;
using pure.ticker;
using pure.utils.animation;

using UnityEngine;

namespace game.ai.runner
{
    public class PatrolRuner_Area : IRunner
    {
        /// <summary>
        /// When true, the runner turns Done after the first destination is reached instead of
        /// choosing another.
        /// </summary>
        public bool isOnce;

        IModelEntity _entity;
        ISpeedSource _speedSource;
        private IList<NavSwitcher_Dll> _excludes;

        private PatrolMode _mode;
        EventArea_Dll _data;

        private float _patrolRadius;
        private Vector3 _center;

        MoveRunner_RVO _runner;
        /// <summary>
        /// _block_time is the last time the entity was seen moving, and _find_time is when the last
        /// search began; check_block compares both with now.
        /// </summary>
        double _block_time;
        double _find_time;

        public static PatrolRuner_Area Get()
        {
            return RunnerPool<PatrolRuner_Area>.Get();
        }

        public bool Done { get; private set; }

        public void Pause()
        {
            if (_runner != null) _runner.Pause();
        }

        public void Resume()
        {
            if (_runner != null) _runner.Resume();
        }

        public PatrolRuner_Area Set(IModelEntity entity, ISpeedSource speedSource)
        {
            _entity = entity;
            _speedSource = speedSource;
            return this;
        }

        public PatrolRuner_Area Preset(EventArea_Dll path)
        {
            _data = path;
            _mode = PatrolMode.EventArea;
            return this;
        }

        public PatrolRuner_Area Preset(float radius, Vector3 center)
        {
            _mode = PatrolMode.Round;
            _patrolRadius = radius;
            _center = center;
            return this;
        }

        public PatrolRuner_Area SetExclude(IList<NavSwitcher_Dll> excludes)
        {
            _excludes = excludes;
            return this;
        }

        public void Enter()
        {
            Done = false;
            // The search itself starts on the first Tick, since an iterator body only runs on
            // MoveNext.
            _finding = change_path(SystemTime.GetLocalTime());
        }

        bool check_block(double now)
        {
            // Movement test: the per-frame displacement velocity * delta must be longer than 0.01
            // (0.0001 squared).
            if ((_entity.velocity * SystemTime.delta).sqrMagnitude > 0.0001f)
            {
                _block_time = now;
                set_running_animator(true);
                return false;
            }
            else
            {
                // The running animation stays on for 0.3 after the entity stops, which hides short
                // halts. A new search is asked for only after more than 1 of standing still and
                // more than 1 since the last search began. Example: stopped since 10.0 with the
                // last search at 9.5, the first tick after 11.0 returns true.
                set_running_animator(now - _block_time < 0.3f);
                return now - _block_time > 1d && now - _find_time > 1d;
            }
        }

        private void set_running_animator(bool val)
        {
            if (_entity == null) return;
            new AnimatorSetJob().SetBool(_entity, AnimatorType.IsRunning, val);
        }

        IEnumerator change_path(double now)
        {
            _find_time = now;
            // Exiting the current runner also zeroes its velocities and restores the entity's
            // physics status.
            remove_runner();
            var scene = _entity.navScene;
            if (scene == null)
            {
                // The scene is required here because get_random_destiny projects round-mode points
                // onto it.
                throw new Exception("nav scene not found");
            }
            using (var finder = new AsyncPath())
            {
                // The navigation switchers given to SetExclude are passed to the finder for this
                // search.
                var handler = finder.finder.SetExcluds(_excludes).Find(_entity, get_random_destiny(scene));
                while (!handler.isDone)
                {
                    yield return null;
                }

                // On error the iterator just ends with no runner in place, so the next search can
                // only come from check_block once the entity is judged stuck.
                if (handler.error)
                {
                    handler.Log();
                    yield break;
                }

                var ps = handler.path;
                // Only the first piece of the found path is walked, by a single move runner; when
                // that runner finishes, a new destination is chosen.
                var p = ps[0];

                var path = p.GetWaypoints();
                _runner = MoveRunner_RVO.Get();
                _runner.updateAnim = false;
                _runner.blockAtEnd = false;
                _runner.Set(_entity, _speedSource);
                // The runner's start time is taken from the entity's own clock, not from the
                // tick's now.
                _runner.Preset(path, _entity.time.time, 0);
                _runner.Enter();
                _finding = null;
            }
        }

        private IEnumerator _finding;

        public void Tick(double now)
        {
            if (_finding != null)
            {
                if (!_finding.MoveNext())
                {
                    _finding = null;
                }
            }

            // While a search is pending, neither the block check nor the runner is ticked.
            if (_finding != null)
                return;


            if (check_block(now))
            {
                _finding = change_path(now);
            }
            else
            {
                if (_runner != null)
                {
                    _runner.Tick(now);
                    if (_runner.Done)
                    {
                        if (isOnce)
                        {
                            remove_runner();
                            Done = true;
                        }
                        else
                        {
                            _finding = change_path(now);
                        }
                    }
                }
            }
        }

        private void remove_runner()
        {
            if (_runner != null)
            {
                _runner.Exit();
                _runner = null;
            }
        }

        public void Exit()
        {
            remove_runner();
            _entity = null;
            _data = null;
            // isOnce goes back to false so a pooled instance starts as a repeating patrol.
            isOnce = false;
            RunnerPool<PatrolRuner_Area>.Release(this);
        }

        Vector3 get_random_destiny(IPhysicScene sc)
        {
            if (_mode == PatrolMode.EventArea)
            {
                // Event-area mode asks the area data for a position, using the entity's seed.
                return _data.GetRandomPosition(_entity.randomSeed);
            }
            else
            {
                // Round mode: one random draw picks the angle and a second picks the distance from
                // the center. Example: draws 0.25 and 0.5 with radius 10 give angle π/2, a unit
                // vector of about (0,0,1) and an offset of (0,0,5) from the center, which
                // GetSurface then projects onto the scene.
                float angleInRadians = Mathf.PI * _entity.nextRandom * 2f;
                Vector3 unit = new Vector3(Mathf.Cos(angleInRadians), 0, Mathf.Sin(angleInRadians));
                var t = unit.normalized * (_patrolRadius * _entity.nextRandom);
                t += _center;
                t = sc.GetSurface(t);
                return t;
            }
        }
    }
}
