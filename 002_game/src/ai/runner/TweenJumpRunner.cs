/*
 * Plays a jump along a navigation path by cutting the path's points into groups at block points.
 * It tweens the entity through each group's waypoints and switches jump animations as waypoints
 * are passed. Enter, after Set, flags the AI as jumping, clears the physic status and starts the
 * first group. Tick then moves through WAIT and RUNING until process_next runs out of groups, and
 * each finished tween moves the entity onto the destination nav layer. Instances come from
 * RunnerPool, and Exit restores the entity and returns the runner to the pool.
 */
using System.Collections.Generic;
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.machine;
using pure.database.structure.tree;
using pure.ticker;
using pure.physic;
using game.physic;
using pure.stateMachine.interfaces;
using pure.utils.animation;
using pure.utils.mathTools;
using pure.utils.memory;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;
using UnityEngine.Serialization;
using Vector3 = UnityEngine.Vector3;

namespace game.ai.runner
{
    public class TweenJumpRunner : IRunner
    {
        private PathInterpolator _interpolator = new PathInterpolator();

        private CompStatus _status;
        private IModelEntity _entity;
        private TweenStruct<Vector3> _tween;

        /// <summary>
        /// True while the WAIT phase is a landing animation (then the next segment follows) rather
        /// than the hold before a segment's tween.
        /// </summary>
        private bool _landing;

        private double _duetime = -1;

        /// <summary>
        /// Mask of the last animation set; -1 forces the first set_animation call to apply.
        /// </summary>
        private int _mode;

        private NavCppPath _data;
        private List<PathPoint[]> _pathGroup = new List<PathPoint[]>();
        private PathPoint[] _current;
        private int _groupIndex;

        private PhysicStatus _cache;

        public static TweenJumpRunner Get()
        {
            return RunnerPool<TweenJumpRunner>.Get();
        }

        public bool Done
        {
            get { return _status == CompStatus.COMPLETE; }
        }

        /// <summary>
        /// Only the tween is paused; a pending WAIT deadline keeps running.
        /// </summary>
        public void Pause()
        {
            if (_tween != null) _tween.Pause();
        }

        public void Resume()
        {
            if (_tween != null) _tween.Resume(_entity.time.time);
        }

        public TweenJumpRunner Set(IMovable entity, NavCppPath data)
        {
            // Path data is kept only when the entity is an IModelEntity, and Enter needs both.
            _entity = entity as IModelEntity;
            if (_entity != null)
            {
                _data = data;
            }
            return this;
        }

        public void Enter()
        {
            _groupIndex = 0;
            _landing = false;
            _mode = -1;
            set_ai_parameter(_entity, true);
            _cache = _entity.physicStatus;
            // The physic status is cleared during the jump and restored from _cache in Exit.
            _entity.physicStatus = (PhysicStatus)0;
            _entity.movement = Movement.Run;
            prepare_path_groups(_data.paths, _pathGroup);

            process_next(_entity.time.time);
        }

        /// <summary>
        /// WAIT holds before a segment's tween starts, or (landing) holds a landing animation
        /// before the next segment.
        /// </summary>
        public void Tick(double now)
        {
            switch (_status)
            {
                case CompStatus.WAIT:
                    if (now >= _duetime)
                    {
                        if (_landing)
                        {
                            _landing = false;
                            process_next(now);
                        }
                        else
                        {
                            start_tween(now);
                            _status = CompStatus.RUNING;
                        }
                    }
                    break;
            }
            update_tween(now);
        }

        private void process_next(double now)
        {
            // Running out of groups marks the runner COMPLETE.
            if (_groupIndex >= _pathGroup.Count)
            {
                _status = CompStatus.COMPLETE;
                return;
            }

            // Consecutive groups share their boundary point, so each group starts where the
            // previous tween ended.
            _current = _pathGroup[_groupIndex++];

            PathPoint first = _current[0];
            PathPoint end = _current[_current.Length - 1];
            if (first.hasPreset)
            {
                set_animation(first.begin);
            }
            // The final group gets only its preset animation and is not tweened; the runner
            // completes right after the group before it. With a single group, nothing moves.
            if (_groupIndex == _pathGroup.Count)
            {
                _status = CompStatus.COMPLETE;
            } else
            {
                look_at(_entity, end.ToVec3());

                // A moving or zero-length preset starts the tween now; otherwise the group waits
                // for the preset's duration first.
                if (first.begin.move || first.begin.duration <= 0)
                {
                    _status = CompStatus.RUNING;
                    start_tween(now);
                }
                else
                {
                    _duetime = now + first.begin.duration;
                    _status = CompStatus.WAIT;
                }
            }
        }

        /// <summary>
        /// Duration sums the anim durations of moving points, skipping the last point. For example,
        /// moving points of 0.2, 0.3 and 0.4 give 0.5. The tween then runs linearly along the
        /// interpolator's waypoints.
        /// </summary>
        private void start_tween(double now)
        {
            var duration = 0f;
            Vector3[] ls = new Vector3[_current.Length];
            for (int i = 0; i < _current.Length; i++)
            {
                PathPoint e = _current[i];
                ls[i] = e.ToVec3();
                if (!e.anim.move)
                    continue;
                if (i == _current.Length - 1)
                    break;
                duration += e.anim.duration;
            }

            _interpolator.pathType = (EasePathType)_data.type;
            _interpolator.waypoints = ls;

            _tween = new TweenStruct<Vector3>().SetInterpolator(_interpolator).SetStartValue(_interpolator.start).SetEndValue(_interpolator.destiny).SetDuration(duration).SetEaseType(EaseType.Linear).Play(now);
            var start = _current[0];
            if(start.hasAnim)
            {
                set_animation(start.anim);
            }
        }

        private void update_tween(double now)
        {
            if (_tween == null)
                return;
            var v = _tween.Update(now);
            look_at(_entity, v);
            _entity.MoveTo(v);

            // The interpolator's current waypoint index picks the animation, so each point's anim
            // plays as the entity passes it.
            var pathIndex = _interpolator.pathIndex;
            if (pathIndex >= 0 && pathIndex < _current.Length)
            {
                var cur = _current[pathIndex];

                if (cur.hasAnim)
                {
                    set_animation(cur.anim);
                }
            }
            if (_tween.state == TweenState.STOPPED)
            {
                _tween = null;

                var end = _current[_current.Length - 1];
                // A non-moving end animation with a positive duration becomes a landing WAIT;
                // either way, the nav layer is switched before the next group.
                if (end.hasEnd && !end.end.move && end.end.duration > 0)
                {
                    set_animation(end.end);
                    _duetime = now + end.end.duration;
                    _entity.navLayer = _data.dstLayer;
                    _landing = true;
                    _status = CompStatus.WAIT;
                }
                else
                {
                    _entity.navLayer = _data.dstLayer;
                    process_next(now);
                }
            }
        }

        private void set_animation(PathPoint.Anim anim)
        {
            var com = _entity;
            if (com == null) return;

            int type = anim.mask;
            // A mask equal to the current one is skipped, so the jump trigger fires once per
            // animation change.
            if (type == _mode) return;
            default(AnimatorSetJob).SetInt(com, AnimatorType.SetMode, anim.set);
	    default(AnimatorSetJob).SetInt(com, AnimatorType.PhaseMode, anim.phase);
	    default(AnimatorSetJob).Trigger(com, AnimatorType.TriggerJump);
		
            _mode = type;
        }

        private static void look_at(IMovable entity, Vector3 p)
        {
            var rot = entity as IRotatable;
            if (rot != null) rot.LookAt(p);
        }

        private static void set_ai_parameter(IMovable entity, bool jumping)
        {
            var run = entity as IComplexEntity;
            if (run != null)
            {
                run.runtimeController.GetParam().SetBool(AIMachineParameter.IS_JUMPING, jumping);
            }
        }

        /// <summary>
        /// Splits points into groups that end at each block point, and that block point also opens
        /// the next group. Example: A, B(block), C, D(block), E give [A,B], [B,C,D] and [D,E]. A
        /// block point on an empty group just starts that group.
        /// </summary>
        private static void prepare_path_groups(IList<PathPoint> src, ICollection<PathPoint[]> to)
        {
            using (var recycle = default(RecycleListVO<PathPoint>))
            {
                to.Clear();
                var group = recycle.list;
                for (int i = 0; i < src.Count; i++)
                {
                    PathPoint e = src[i];

                    if (e.block && group.Count >= 1)
                    {
                        group.Add(e);
                        to.Add(group.ToArray());
                        group.Clear();
                        group.Add(e);
                    }
                    else
                    {
                        group.Add(e);
                    }
                }
                if (group.Count > 0)
                    to.Add(group.ToArray());
            }
        }

        /// <summary>
        /// Requires an entity, since it restores that entity's physic status. The runner goes back
        /// to the pool at the end, so the caller must not use it afterwards.
        /// </summary>
        public void Exit()
        {
            _tween = null;
            set_ai_parameter(_entity, false);
            _pathGroup.Clear();
            _entity.physicStatus = _cache;
            _entity.movement = Movement.Stop;
            _current = null;
            _entity = null;
            _status = CompStatus.COMPLETE;
            RunnerPool<TweenJumpRunner>.Release(this);
        }
    }
}
