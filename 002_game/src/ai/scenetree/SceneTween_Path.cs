/*
 * Moves a character along a scene waypoint path as a scene-tree step. OnStart resolves the path
 * object by instance id and picks the direction of travel and the end point. It saves the entity's
 * physicStatus, zeroes it for the run, and plays a Vector3 tween whose in-between values come from
 * a PathInterpolator over the waypoints. Each update passes the sampled point to Context.MoveTo,
 * which moves the entity, converts the point to local space on a dynamic nav scene, and turns the
 * entity according to DirectionMode. Stop moves to the end point, and clear restores the saved
 * physicStatus.
 */
using System;
using game.ai.entity;
using game.manager;
using game.mono.mono;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneTween_Path : SceneActBase
    {
        public float duration;
        public TweenWrapMode wrapMode;
        public EaseType easeType;
        /// <summary>
        /// Instance id of a PathWayPoint_Dll in the scene.
        /// </summary>
        public int path;
        public int loops;
        public DirectionMode direction;
        public EasePathType pathType;
        public bool forHost;
        /// <summary>
        /// When true the move ends at the path's tail, and otherwise at its head; GetWaypoint3D
        /// receives the same flag.
        /// </summary>
        public bool head2Tail;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // Unity's bool check also treats a destroyed object as missing. A path with no points
            // returns before the status is set to RUNING.
            var obj = GameObjectUtils.InstanceIdToObject<PathWayPoint_Dll>(path);
            if (!obj || obj.paths.Count == 0)
            {
                return;
            }

            context.status = CompStatus.RUNING;
            var runner = forHost ? (IModelEntity) SceneCenter.followTarget : input.host;
            var dstPosition = head2Tail ? obj.tailPos : obj.headPos;
            context.dst = dstPosition;

            // The saved physicStatus is restored in clear, so every run that gets this far must
            // end through Stop or Clean to get it back.
            context.physicStatus = runner.physicStatus;
            runner.physicStatus = (PhysicStatus)0;
            context.entity = runner;
            context.direction = direction;
            // Quick mode or a near-zero duration jumps straight to the end point, and the heading
            // still follows the jump.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                context.Stop(dstPosition);
                return;
            }

            var waypoints = obj.GetWaypoint3D(head2Tail);
            context.interpolator.waypoints = waypoints;
            context.interpolator.pathType = pathType;
            // previous starts at the first waypoint, so the first MoveTo measures its step and
            // heading from there.
            context.previous = waypoints[0];

            // Start and end values are the first and last waypoints, and the interpolator supplies
            // the points between them according to pathType.
            context.tween
                .SetInterpolator(context.interpolator)
                .SetStartValue(waypoints[0])
                .SetEndValue(waypoints[waypoints.Length - 1])
                .SetDuration(duration)
                .SetEaseType(easeType)
                .SetLoopCount((loops == -1 ? int.MaxValue : loops))
                .SetLoopType(wrapMode)
                .Play(input.now);
        }

        /// <summary>
        /// Each tick feeds the sampled point to MoveTo. When the tween reports STOPPED, or when the
        /// mode switches to Quick mid-run, the entity moves to dst and completes.
        /// </summary>
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                if (input.mode == ProcessMode.Quick)
                {
                    context.Stop(context.dst);
                }
                else
                {
                    context.MoveTo(context.tween.Update(input.now));
                    if (context.tween.state == TweenState.STOPPED)
                    {
                        context.Stop(context.dst);
                    }
                }
            }

            return context.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Failure;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // Only the tween is paused; the zeroed physicStatus stays in place while paused.
            context.tween?.Pause();
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.tween?.Resume(input.now);
        }

        private class Context : BTContext
        {
            internal IModelEntity entity;
            /// <summary>
            /// Reused across runs; OnStart reassigns waypoints and pathType each time.
            /// </summary>
            internal readonly PathInterpolator interpolator = new PathInterpolator();
            internal readonly TweenStruct<Vector3> tween = new TweenStruct<Vector3>();
            /// <summary>
            /// The last applied position, used to derive the heading; clear resets it to zero.
            /// </summary>
            internal Vector3 previous;
            internal DirectionMode direction;
            internal Vector3 dst;
            /// <summary>
            /// The value to restore on the entity in clear.
            /// </summary>
            internal PhysicStatus physicStatus;

            internal void MoveTo(Vector3 pos)
            {
                var selfLocMgn = (pos - previous).magnitude;
                // Steps shorter than 0.001 are skipped without updating previous, so tiny steps
                // add up until one is long enough to give a heading.
                if (selfLocMgn < 0.001)
                {
                    return;
                }

                if (entity == null)
                {
                    return;
                }

                var navScene = entity.navScene;
                if (navScene != null)
                {
                    // On a dynamic nav scene, the world-space point is converted through
                    // worldToLocal before MoveTo.
                    if (navScene.dynamic)
                    {
                        pos = navScene.worldToLocal.MultiplyPoint(pos);
                    }
                }

                entity.MoveTo(pos);

                var dir = pos - previous;
                previous = pos;
                //注意坐标原点
                dir.y = 0;
                // The heading comes from dir with y zeroed. Left and Right rotate it 90 degrees: a
                // dir of (1,0,0) gives (0,0,1) for Left and (0,0,-1) for Right.
                switch (direction)
                {
                    case DirectionMode.None:
                        break;
                    case DirectionMode.Forward:
                        entity.orientation = VectorMath.CalcOrientation(dir);
                        break;
                    case DirectionMode.Back:
                        entity.orientation = VectorMath.CalcOrientation(-dir);
                        break;
                    case DirectionMode.Left:
                        entity.orientation = VectorMath.CalcOrientation(new Vector3(-dir.z, 0, dir.x));
                        break;
                    case DirectionMode.Right:
                        entity.orientation = VectorMath.CalcOrientation(new Vector3(dir.z, 0, -dir.x));
                        break;
                    default:
                        // A DirectionMode value other than the five handled above throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            internal void Stop(Vector3 pos)
            {
                // MoveTo still applies the heading rule, so the final jump sets the facing from
                // previous toward the end point.
                MoveTo(pos);
                clear();
                status = CompStatus.COMPLETE;
            }

            /// <summary>
            /// Restores the saved physicStatus once and drops the entity, so a later Clean does not
            /// touch it again.
            /// </summary>
            private void clear()
            {
                previous = Vector3.zero;
                tween.Reset();
                if (entity != null)
                {
                    entity.physicStatus = physicStatus;
                    entity = null;
                }
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
    }
}
