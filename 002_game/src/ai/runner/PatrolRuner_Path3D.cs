/*
 * Walks an entity along a waypoint path read from PathWayPoint_Dll, either back and forth or
 * repeatedly one way, using a pooled MoveRunner_RVO for each pass. change_direction builds the
 * point list for one pass, either straight or as a sampled Catmull-Rom curve, and starts the
 * runner. Tick starts the next pass when the runner is done, unless isOnce ends the patrol. The
 * forward flag carries the direction from one pass to the next, and Exit resets it.
 */
using game.ai.entity;
using game.mono.mono;
using pure.ticker;
using pure.utils.animation;
using pure.utils.tween;
using pure.utils.tween.calc;
using game.mono.data;

namespace game.ai.runner
{
    public class PatrolRuner_Path3D : IRunner
    {
        public bool isOnce;

        private IModelEntity _entity;
        ISpeedSource _speedSource;

        PathWayPoint_Dll _data;
        PatrolMode _mode;

        /// <summary>
        /// Chooses which way GetWaypoint3D reads the path for the next pass; in back-and-forth mode
        /// it flips after each pass.
        /// </summary>
        public bool forward = true;
        PathInterpolator _interpolator = new PathInterpolator();
        MoveRunner_RVO _runner;

        public static PatrolRuner_Path3D Get()
        {
            return RunnerPool<PatrolRuner_Path3D>.Get();
        }

        public bool Done { get; private set; }

        public void Set(IModelEntity entity, ISpeedSource speedSource)
        {
            _entity = entity;
            _speedSource = speedSource;
        }

        public void Preset(PathWayPoint_Dll path, PatrolMode mode)
        {
            _data = path;
            _mode = mode;
        }

        public void Enter()
        {
            Done = false;
            change_direction();
        }

        void change_direction()
        {
            if (_runner != null)
            {
                _runner.Exit();
                _runner = null;
            }

            var points = _data.GetWaypoint3D(forward);


            // Fewer than two points cannot form a path, so this throws instead of starting a
            // runner.
            if (points.Length < 2)
                throw new System.Exception("Patrol Path .length is < 2");

            UnityEngine.Vector3[] waypoints;
            if (_data.type == EasePathType.LINE)
            {
                waypoints = points;
            }
            else
            {
                // Curved paths are resampled into 100 points at i / 100 for i = 0..99, so the last
                // sample lies at 0.99 of the curve; in this branch the interpolator is set to
                // CATMULLROM whatever the stored type is.
                waypoints = new UnityEngine.Vector3[100];
                _interpolator.waypoints = points;
                _interpolator.pathType = EasePathType.CATMULLROM;
                for (int i = 0; i < 100; i++)
                {
                    waypoints[i] = _interpolator.Interpolate(i / 100f);
                }
            }
            // One-way mode places the entity on the first point of each pass and keeps forward
            // unchanged, so every pass runs in the same direction.
            if (_mode == PatrolMode.PathOneWay)
            {
                // turn to home
                _entity.MoveTo(waypoints[0]);
            }
            else
            {
                // Flipping forward here makes the next pass read the path in the opposite
                // direction.
                forward = !forward;
            }

            _runner = MoveRunner_RVO.Get();
            _runner.updateAnim = false;
            _runner.Set(_entity, _speedSource);
            // The pass starts at the entity's own clock time.
            _runner.Preset(waypoints, _entity.time.time, 0);
            _runner.Enter();
        }

        public void Tick(double now)
        {
            if (_runner != null)
            {
                _runner.Tick(now);
                if (_runner.Done)
                {
                    if (isOnce)
                    {
                        RemoveRunner();

                        Done = true;
                    }
                    else
                    {
                        // change_direction exits the finished runner and starts a new one for the
                        // next pass.
                        change_direction();
                    }
                }
            }
        }

        private void RemoveRunner()
        {
            if (_runner != null)
            {
                _runner.Exit();
                _runner = null;
            }
        }

        public void Exit()
        {
            RemoveRunner();
            _entity = null;
            _data = null;
            // forward goes back to its default so a reused instance starts forward.
            forward = true;
            isOnce = false;
            RunnerPool<PatrolRuner_Path3D>.Release(this);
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
