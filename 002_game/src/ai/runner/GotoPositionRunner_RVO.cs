/*
 * Moves one entity to a target point. Set stores the entity and the target, Enter creates a
 * path-search coroutine, and Tick advances that coroutine each frame until the AsyncPath search
 * finishes. On success, the coroutine primes the speed source and the animator, then hands the
 * path to a pooled PathRunner_RVO, which Tick drives until it reports done. A failed search marks
 * the run complete instead. Exit tears down the inner runner and returns this object to
 * RunnerPool.
 */
using game.ai.auxliliary;
using game.ai.entity;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.animation;


using System.Collections;

using UnityEngine;

namespace game.ai.runner
{
    public class GotoPositionRunner_RVO : IRunner
    {
        private IModelEntity _entity;
        SpeedSource _source = new SpeedSource();
        private Vector3 _destiny;
       
        private CompStatus _status;
        private PathRunner_RVO _runner;
        private IEnumerator _enum;

        public static GotoPositionRunner_RVO Get()
        {
            return RunnerPool<GotoPositionRunner_RVO>.Get();
        }

        public void Set(IModelEntity entity, Vector3 target)
        {
            _entity = entity;
            _destiny = target;
        }

        #region runner

        public void Enter()
        {
            // Enter only builds the iterator; the path search starts on the first Tick, because an
            // iterator body does not run until MoveNext is called.
            _enum = goto_destiny(_destiny);
            _status = CompStatus.RUNING;
        }

        /// <summary>
        /// The coroutine is advanced before the inner runner is ticked, so a runner created by the
        /// last MoveNext gets its first tick in the same frame.
        /// </summary>
        public void Tick(double now)
        {
            if (_status == CompStatus.RUNING)
            {
                if (_enum != null)
                {
                    if (!_enum.MoveNext())
                    {
                        _enum = null;
                    }
                }

                if (_runner != null)
                {
                    _runner.Tick(now);
                    if (_runner.Done)
                    {
                        remove_runner();
                        _status = CompStatus.COMPLETE;
                    }
                }
            }
        }

        IEnumerator goto_destiny(Vector3 dst)
        {
            // Exits any runner left from an earlier search so two path runners do not drive the
            // entity at the same time.
            remove_runner();

            using (var finder = new AsyncPath())
            {
                var handler = finder.finder.Find(_entity, dst);
                while (!handler.isDone)
                {
                    yield return null;
                }

                // On error the status is set to COMPLETE here, so Done turns true without a runner
                // ever being created.
                if (handler.error)
                {
                    handler.Log();
                    _status = CompStatus.COMPLETE;
                }
                else
                {
                    // The entity's physics speed becomes the base value of the speed source, and
                    // its speed mode is sent to the animator before movement starts.
                    _entity.physic.TryGetSpeed(out var sd);
                    _source.origin = sd.speed;
                    _source.entity = _entity;
                    new AnimatorSetJob().SetInt(_entity, AnimatorType.SpeedMode, sd.speedMode);
                    new AnimatorSetJob().SetBool(_entity, AnimatorType.IsRunning, true);
                    _runner = PathRunner_RVO.Get();
                    // With blockAtEnd false, each MoveRunner_RVO may also leave the final waypoint
                    // early through its walked-distance rule.
                    _runner.blockAtEnd = false;
                    _runner.Set(_entity, _source, handler.path);
                    _runner.Enter();
                }
            }
        }

        private void remove_runner()
        {
            if (_runner != null)
            {
                _runner.Exit();
            }
            _runner = null;
        }

        public void Exit()
        {
            remove_runner();
            // The speed source is reset because this instance goes back to the pool and will be
            // reused.
            _source.Reset();
            _enum = null;
            RunnerPool<GotoPositionRunner_RVO>.Release(this);
        }
        public bool Done { get { return _status == CompStatus.COMPLETE; } }

        public void Pause()
        {
            if (_runner != null) _runner.Pause();
        }

        public void Resume()
        {
            if (_runner != null) _runner.Resume();
        }
        #endregion
    }
}
