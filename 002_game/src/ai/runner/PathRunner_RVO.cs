/*
 * Runs a path made of several NavCppPath pieces by chaining one child runner per piece. Enter
 * starts the first piece; Tick drives the current child and, when the child is done, exits it and
 * starts the next, until the pieces run out. Pieces with a jump id go to a TweenJumpRunner, and
 * the others go to a move runner that the concrete subclass creates. The two subclasses differ
 * only in that move runner type, RVO-driven or direct placement, and both copy their blockAtEnd
 * into every move runner they create.
 */
using pure.ticker;

namespace game.ai.runner
{
    public class PathRunner_RVO : PathRunner<MoveRunner_RVO>
    {
        /// <summary>
        /// Copied into each MoveRunner_RVO when GetRunner creates it, so it has to be set before
        /// Enter.
        /// </summary>
        public bool blockAtEnd;
        public static PathRunner_RVO Get()
        {  
            return RunnerPool<PathRunner_RVO>.Get();
        }

        protected override MoveRunner_RVO GetRunner()
        {
            var rvo = MoveRunner_RVO.Get();
            rvo.blockAtEnd = blockAtEnd;
            return rvo;
        }

        public override void Exit()
        {
            // Cleared before returning to the pool, so the next user starts with false.
            blockAtEnd = false;
            base.Exit();
            RunnerPool<PathRunner_RVO>.Release(this);
        }
    }

    public class PathRunner_Normal : PathRunner<MoveRunner_Path3D>
    {
        public bool blockAtEnd;
        public static PathRunner_Normal Get()
        {
            return RunnerPool<PathRunner_Normal>.Get();
        }

        protected override MoveRunner_Path3D GetRunner()
        {
            var rvo = MoveRunner_Path3D.Get();
            rvo.blockAtEnd = blockAtEnd;
            return rvo;
        }

        public override void Exit()
        {
            blockAtEnd = false;
            base.Exit();
            RunnerPool<PathRunner_Normal>.Release(this);
        }
    }

    /// <summary>
    /// GetRunner supplies a pooled T, a MoveRunner_Path, for every walked piece.
    /// </summary>
    public abstract class PathRunner<T> : IRunner where T : MoveRunner_Path,new()
    {
        private game.physic.IMovable _entity;
        private game.ai.entity.ISpeedSource _source;
        private pure.database.structure.tree.CompStatus _status;
        private IRunner _runner;
        /// <summary>
        /// Index of the next piece to start; only Exit resets it.
        /// </summary>
        private int _currentIndex;
        private pure.physic.NavCppPath[] _path;

        protected abstract T GetRunner();

        public PathRunner<T> Set(game.physic.IMovable entity, game.ai.entity.ISpeedSource source, pure.physic.NavCppPath[] path)
        {
            _entity = entity;
            _source = source;
            _path = path;
            return this;
        }

        public void Enter()
        {
            // A missing entity or an empty path finishes at once, without creating any child.
            if (_path == null || _path.Length == 0 || _entity == null)
            {
                _status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
            else
            {
                _status = pure.database.structure.tree.CompStatus.RUNING;
                // -1 is passed as the start time, so the first move runner keeps its sentinel and
                // its first ticks use a zero delta.
                process_next(-1);
            }
        }

        public void Tick(double now)
        {
            if (_status == pure.database.structure.tree.CompStatus.RUNING)
            {
                _runner.Tick(now);
                if (_runner.Done)
                {
                    process_next(now);
                }
            }
        }

        /// <summary>
        /// The finished child is exited first, which also returns it to its own pool, before the
        /// piece at _currentIndex is started.
        /// </summary>
        void process_next(double now)
        {
            //  remove current
            clear_runner();

            if (_currentIndex < _path.Length)
            {
                //  find next 
                var nav = _path[_currentIndex++];
                //  breakable 
                if (nav.jumpId != -1)
                {
                    // A jumpId other than -1 marks a piece crossed by a jump tween instead of by
                    // walking.
                    _runner = TweenJumpRunner.Get();
                    ((TweenJumpRunner)_runner).Set(_entity, nav);
                    _runner.Enter();
                }
                else
                {
                    var runner = GetRunner();
                    runner.Set(_entity, _source);
                    runner.Preset(nav.GetWaypoints(), now, 0);
                    // Child animation is turned off, leaving the running animation to whoever owns
                    // this runner.
                    runner.updateAnim = false;
                    runner.Enter();
                    _runner = runner;
                }

                if (_runner != null)
                {
                    // The new child is ticked once with the same time; for a move runner this is a
                    // zero-delta Calc, so no distance is covered on this call.
                    _runner.Tick(now);
                }
            }
            else
            {
                _status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
        }

        private void clear_runner()
        {
            if (_runner != null)
            {
                _runner.Exit();
                _runner = null;
            }
        }

        public virtual void Exit()
        {
            clear_runner();
            _currentIndex = 0;
            _path = null;
            // Exit leaves status at COMPLETE, so Done stays true until the next Enter.
            _status = pure.database.structure.tree.CompStatus.COMPLETE;
        }

        public bool Done { get { return _status == pure.database.structure.tree.CompStatus.COMPLETE; } }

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
