/*
 * Moves an entity toward a target along navmesh paths and re-plans as the chase goes on. Each
 * search asks the IDestinyCaculator for a destination, resolves it through AsyncPath inside a
 * coroutine, then hands the path to a PathRunner_RVO that shares one SpeedSource. Tick waits for a
 * pending search, then checks arrival. Next it re-plans when the target has moved or the entity is
 * stuck, ticks the path runner, and refreshes the speed mode at random intervals. The setters must
 * be called before Enter, and Exit returns the instance to RunnerPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pure.database.structure.tree;
using pure.ticker;
using UnityEngine;
using pure.stateMachine.interfaces;
using pure.physic;
using game.ai.auxliliary;
using game.ai.entity;
using game.manager;
using pure.utils.animation;
using pure.utils.mathTools;

namespace game.ai.runner
{
    /// <summary>
    /// 用于跟踪目标（寻路），目标移动后更换跟踪。
    /// </summary>
    public class ChaseRunner : IRunner
    {
        public bool debuging;

        public static ChaseRunner Get()
        {
            return RunnerPool<ChaseRunner>.Get();
        }

        /// <summary>
        /// Seconds until the next speed refresh, picked between x and y by the entity's nextRandom.
        /// </summary>
        public Vector2 randomSpeedTimeRange = new Vector2(2, 3);
        /// <summary>
        /// Speed is refreshed only while the distance to the target is above x and at most y.
        /// </summary>
        public Vector2 randomSpeedDistanceRange = new Vector2(2, 1000);
        

        IDestinyCaculator _dstCaculator;
        IArriveDeterminat _arriveDeterminat;

        IModelEntity _entity;
        IModelEntity _target;
        CompStatus _status;
        PathRunner_RVO _runner;
        /// <summary>
        /// Non-null while a search is pending. Tick gives it priority over everything else.
        /// </summary>
        IEnumerator _finding;
        float _interval;
        /// <summary>
        /// Kept squared so that it can be compared with sqrMagnitude. For example, a threshold of 2
        /// is stored as 4.
        /// </summary>
        float _sqr_threshold;
        bool _retry;
        /// <summary>
        /// The destination of the last search, used to tell whether the target has moved since
        /// then.
        /// </summary>
        Vector3 _find_dst;
        /// <summary>
        /// The last time the entity was seen moving, or when the last search started.
        /// </summary>
        double _blocktime;
        double _findtime;

        SpeedSource _speed = new SpeedSource();

        bool _anim_running;

        double _next_random_speed_time;

        public ChaseRunner Set(IModelEntity entity, IModelEntity target)
        {
            _entity = entity;
            _target = target;
            return this;
        }

        public ChaseRunner SetDestinyCalculator(IDestinyCaculator calc)
        {
            _dstCaculator = calc;
            return this;
        }

        public ChaseRunner SetReachCheck(IArriveDeterminat val)
        {
            _arriveDeterminat = val;
            return this;
        }

        public ChaseRunner Set(float interval, float threshold, bool retry)
        {
            _interval = interval;
            _sqr_threshold = threshold.Sqr();
            _retry = retry;
            return this;
        }

        /// <summary>
        /// The search coroutine is only created here. Its body, including the destination
        /// calculation, first runs on the next Tick.
        /// </summary>
        public void Enter()
        {
            _findtime = -1;
            _blocktime = -1;
            _next_random_speed_time = -1;
            _anim_running = false;
            new AnimatorSetJob().SetInt(_entity, AnimatorType.DirMode, 0);
            _finding = find_path(_entity.time.time, ChaseRetry.Start);
            _status = CompStatus.RUNING;
        }


        public void Tick(double now)
        {
            if (_status != CompStatus.RUNING) return;
            // A MoveNext that returns false means the search has finished and has either installed
            // a runner or completed the chase.
            if (_finding != null && _finding.MoveNext()) return;
            if (_arriveDeterminat.IsArrive())
            {
                _status = CompStatus.COMPLETE;
                return;
            }

            // Re-planning takes priority over ticking the current runner for this tick.
            if (try_another_path(now))
            {
                return;
            }

            if (_runner == null) return;

            _runner.Tick(now);
            // When the path runs out, retry mode searches again as TargetMove. Otherwise the chase
            // completes.
            if (_runner.Done)
            {
                if (_retry)
                {
                    _finding = find_path(now, ChaseRetry.TargetMove);
                    return;
                }

                remove_runner();
                _status = CompStatus.COMPLETE;
                return;
            }

            if (isvalid_random_speed(now))
            {
                fetch_speedmode(now);
            }
        }

        bool isvalid_random_speed(double now)
        {
            if (now < _next_random_speed_time) return false;
            var distance = (_entity.position - _target.position).magnitude;
            return distance > randomSpeedDistanceRange.x && distance <= randomSpeedDistanceRange.y;
        }

        /// <summary>
        /// Both conditions must hold: the target must be at least the threshold away from the last
        /// destination, and more than the interval must have passed since the last search. For
        /// example, with threshold 1 and interval 0.5, a target 1.2 away after 0.6 seconds triggers
        /// a new search.
        /// </summary>
        bool is_target_move(double now)
        {
            if ((_target.position - _find_dst).sqrMagnitude < _sqr_threshold) return false;
            var delta = now - _findtime;
            return delta > _interval;
        }

        /// <summary>
        /// Dividing the velocity by 15 means that speeds above about 0.047 count as moving. The
        /// running flag stays on for 0.3 seconds after the entity stops. A block needs more than 1
        /// second without movement and an elapsed search interval.
        /// </summary>
        bool check_block(double now)
        {
            if ((_entity.velocity * 1 / 15f).sqrMagnitude > 0.00001f)
            {
                _blocktime = now;
                set_running_animator(true);
                return false;
            }

            set_running_animator(now - _blocktime < 0.3f);
            var second = now - _blocktime;
            return second > 1 && now - _findtime > _interval;
        }

        bool try_another_path(double now)
        {
            // Target movement is checked first. Blocking is only tested when the target has not
            // moved enough.
            var retry = ChaseRetry.None;

            if (is_target_move(now))
            {
                retry = ChaseRetry.TargetMove;
            }
            else if (check_block(now))
            {
                retry = ChaseRetry.BlockOut;
            }

            if (retry == ChaseRetry.None) return false;
            _finding = find_path(now, retry);
            return true;
        }

        /// <summary>
        /// Removes the old runner and stamps both timers, so the block check restarts from the
        /// moment this search begins.
        /// </summary>
        IEnumerator find_path(double now, ChaseRetry reason)
        {
            remove_runner();
            _findtime = now;
            _blocktime = now;
            var dst = _dstCaculator.Caculate(reason);
            _find_dst = dst;
            using (var ao = new AsyncPath())
            {
                var handler = ao.finder.Find(_entity, dst);
                while (!handler.isDone) yield return null;
                // A failed search ends the chase instead of retrying.
                if (handler.error)
                {
                    handler.Log();
                    _status = CompStatus.COMPLETE;
                    yield break;
                }

                fetch_speedmode(now);
                set_running_animator(true);
                new AnimatorSetJob().SetBool(_entity, AnimatorType.IsRunning, true);
                _runner = PathRunner_RVO.Get();
                var blockAtEnd = false;
                // Start and TargetMove set blockAtEnd to true, while None and BlockOut leave it
                // false. The goto statements lead every case to the same runner setup.
                switch (reason)
                {
                    
                    case ChaseRetry.Start:
                        blockAtEnd = true;
                        goto case ChaseRetry.None;
                    case ChaseRetry.TargetMove:
                        blockAtEnd = true;
                        goto case ChaseRetry.None;
                    case ChaseRetry.None:
                    case ChaseRetry.BlockOut:
                        _runner.blockAtEnd = blockAtEnd;
                        _runner.Set(_entity, _speed, handler.path);
                        _runner.Enter();

                        // Clearing _finding here means the next Tick goes straight to arrival
                        // checks and the new runner.
                        _finding = null;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(reason), reason, null);
                }
            }
        }

        void remove_runner()
        {
            if (_runner == null) return;
            _runner.Exit();
            _runner = null;
        }

        /// <summary>
        /// Copies the physics speed into the SpeedSource that the path runner shares. It then
        /// schedules the next refresh; for example, the range (2,3) with nextRandom 0.5 gives now
        /// plus 2.5.
        /// </summary>
        void fetch_speedmode(double now)
        {
            _speed.entity = _entity;
            _entity.physic.TryGetSpeed(out var data);
            _speed.origin = data.speed;
            new AnimatorSetJob().SetInt(_entity, AnimatorType.SpeedMode, data.speedMode);
            _next_random_speed_time = now +
                                      Mathf.Lerp(randomSpeedTimeRange.x, randomSpeedTimeRange.y, _entity.nextRandom);
        }

        /// <summary>
        /// The cached value means the animator parameter is only sent when it actually changes.
        /// </summary>
        void set_running_animator(bool val)
        {
            if (_entity == null) return;
            if (_anim_running == val) return;
            _anim_running = val;
            new AnimatorSetJob().SetBool(_entity, AnimatorType.IsRunning, val);
        }

        /// <summary>
        /// Returns the instance to the pool, so the caller must not touch it after Exit.
        /// </summary>
        public void Exit()
        {
            _dstCaculator = null;
            _arriveDeterminat = null;
            set_running_animator(false);
            remove_runner();
            _speed.Reset();

            _finding = null;
            RunnerPool<ChaseRunner>.Release(this);
        }

        public bool Done
        {
            get { return _status == CompStatus.COMPLETE; }
        }

        public void Pause()
        {
            if (_runner != null) _runner.Pause();
        }

        public void Resume()
        {
            if (_runner != null) _runner.Resume();
        }
    }
}
