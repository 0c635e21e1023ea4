/*
 * Provides the leaf nodes and decorators for scene behaviour trees that run over SceneInput and
 * SceneOutput: camera actions, condition checks, random and wait decorators, a destination
 * resolver and a movable camera follow point. Nearly every node decides its outcome in OnStart and
 * stores it as a CompStatus in its per-run context. OnUpdate then turns that status into a
 * BehaviorStatus, re-checking only while the status is RUNING. The camera nodes share two pieces
 * of state: the global SceneCenter.camCtrl controller, and the CameraTarget kept on
 * input.cameraTarget, which SceneAct_CamTween creates or reuses and SceneAct_CamRelease disposes.
 * Quick mode makes the wait and tween nodes finish at once instead of running over time.
 */
using System;
using UnityEngine;
using pure.behavior;
using pure.physic;
using pure.utils.debug;
using pure.utils.enumeration;
using pure.utils.mathTools;
using pure.utils.memory;
using pure.utils.tween;
using game.ai.entity;
using game.physic;
using game.lua;
using game.manager;
using game.cam;
using game.mono.data;
using game.mono.data.npc;
using game.mono.manager;

namespace game.ai.scenetree
{
    /// <summary>
    /// Wait decorator whose random duration draws from the host entity's own random source rather
    /// than a shared generator.
    /// </summary>
    public sealed class SceneDeco_Wait : BehaviorDeco_Wait<SceneInput, SceneOutput>
    {
        /// <summary>
        /// The base wait asks for this value when it needs a random number, so each host keeps its
        /// own sequence.
        /// </summary>
        protected override float GetRandom(SceneInput input)
        {
            return input.host.nextRandom;
        }

        /// <summary>
        /// In Quick mode the wait is skipped entirely and reported as finished at once, so a check
        /// pass never stalls on a timer.
        /// </summary>
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            if (input.mode == ProcessMode.Quick)
            {
                SetStatus(input, pure.database.structure.tree.CompStatus.COMPLETE);
                return BehaviorStatus.Success;
            }
            return base.OnUpdate(input, output);
        }
    }
    
    /// <summary>
    /// These decorators add nothing to the generic base types; they only fix the scene input and
    /// output types so scene trees can use them.
    /// </summary>
    public sealed class SceneDeco_UntilSuccess : BehaviorDeco_UntilSucess<SceneInput,SceneOutput>
    {

    }
    
    public sealed class SceneDeco_UntilFailure : BehaviorDeco_UntilFailure<SceneInput,SceneOutput>
    {
        
    }

    /// <summary>
    /// Random decorator that, like the wait decorator, takes its random numbers from
    /// input.host.nextRandom.
    /// </summary>
    public sealed class SceneDeco_Random : BehaviorDeco_Random<SceneInput, SceneOutput>
    {
        protected override float GetRandom(SceneInput input)
        {
            return input.host.nextRandom;
        }
    }

    /// <summary>
    /// Holds a target, an offset distance and an axis flag, and turns them into a world position
    /// when FindPosition is called.
    /// </summary>
    public struct DestinyLocation
    {
        /// <summary>
        /// Never reassigned after construction, even though it is not marked readonly.
        /// </summary>
        private TargetObject _target;
        private readonly float _distance;
        /// <summary>
        /// When true, the offset is applied only along world X, on the same side of the target as
        /// the host.
        /// </summary>
        private readonly bool _axisX;

        /// <summary>
        /// Returns the target position shifted toward the host by distance, and passes out the
        /// resolved object in dst. It returns false, with a zero position and a null dst, when a
        /// non-assigned target cannot be resolved.
        /// </summary>
        private static bool find_position(SceneInput input, TargetObject target,float distance, bool useAxis,
            out Vector3 position, out object dst)
        {
            IModelEntity self = input.host;
            switch (target.mode)
            {
                // An assigned object is looked up by instance id, and an unknown id throws instead
                // of returning false.
                case TargetMode.AsignObject:
                {
                    var go= target.id.InstanceIdToObject<GameObject>();
                    if (!go)
                    {
                        throw new UnityException(string.Format("{0} lookat no target asign at {1}", self.name, target.id));
                    }
                    position = go.transform.position;
                    // Axis example: host x=5, target x=2, distance 1 gives dir=+1, so x becomes 3,
                    // one unit from the target on the host's side.
                    if (useAxis)
                    {
                        var dir = self.position.x > position.x ? 1 : -1;
                        position.x += distance * dir;
                    }
                    else
                    {
                        // Moves the point from the target toward the host. Host (0,0,0), target
                        // (4,0,0), distance 1 gives (3,0,0). If host and target coincide, the
                        // normalized vector is zero and the target position is used unchanged.
                        position = (self.position - position).normalized*distance + position;    
                    }
                    dst = go;
                }
                    break;
                // Every other target mode resolves through TargetObject.TryGet relative to the
                // host and must yield an IMovable.
                default:
                {
                    IMovable target_a;
                    if (!target.TryGet(self, out target_a))
                    {
                        dst = null;
                        position = Vector3.zero;
                        return false;
                    }
                    dst = target_a;
                    // TryGet can succeed and still return a null movable; that case is also
                    // reported as not found.
                    if (target_a == null)
                    {
                        position = Vector3.zero;
                        return false;
                    }
                    position = target_a.position;
                    // Distances within 1e-5 of zero skip the offset, so the target's own position
                    // is kept exactly.
                    if (Mathf.Abs(distance) > 1e-05f)
                    {
                        if (useAxis)
                        {
                            var dir = self.position.x > position.x ? 1 : -1;
                            position.x += distance*dir;
                        }
                        else
                        {
                            // Same direction-toward-host offset as the assigned-object branch.
                            position = (position) + (self.position - position).normalized * distance;
                        }
                    }
                    // Snaps the result onto the target's navigation surface when it has one. The
                    // assigned-object branch has no such projection.
                    if (target_a.navScene != null)
                    {
                        position = target_a.navScene.GetSurface(position);
                    }
                }
                    break;
            }

            return true;
        }

        /// <summary>
        /// The distance defaults to zero (no offset) and the axis flag to false (offset along the
        /// full host-to-target direction).
        /// </summary>
        public DestinyLocation(TargetObject target, float distance= 0f, bool axisX=false)
        {
            _target = target;
            _distance = distance;
            _axisX = axisX;
        }

        public bool FindPosition(SceneInput input, out Vector3 position, out object dst)
        {
            return find_position(input, _target, _distance, _axisX, out position, out dst);
        }
    }

    /// <summary>
    /// A bare IMovable point that the camera controller follows. Scene actions move it with MoveTo;
    /// it has no AOI and no navigation scene.
    /// </summary>
    public class CameraTarget : IMovable
    {
        private ICameraControl _ctrl;

        /// <summary>
        /// Registers itself as a follower of the current camera controller as soon as it is built,
        /// so constructing one redirects the camera. Dispose undoes this.
        /// </summary>
        public CameraTarget()
        {
            _ctrl = SceneCenter.camCtrl;
            if (_ctrl != null)
            {
                _ctrl.AssignFollower(this);     
            }
        }

        public Vector3 position { get; private set; }
        public Vector3 localPosition {get;private set;}
        public float radius { get; set; }
        public float height { get; set; }

        /// <summary>
        /// Sets world and local position to the same value because the point has no parent.
        /// </summary>
        public void MoveTo(Vector3 coords)
        {
            position = coords;
            localPosition = coords;
        }

        public float speed { get; set; }
        public IAoiBlock aoiblock { get; set; }
        /// <summary>
        /// Both aoi and navScene are null, so DestinyLocation never projects a position onto a
        /// surface for this target.
        /// </summary>
        public IAoi aoi { get { return null; } }
        public PhysicStatus physicStatus { get; set; }

        public Movement movement { get; set; }
        
        
        public float DistanceTo(IMovable tgt)
        {
            return (tgt.position - position).magnitude;
        }

        public Vector3 velocity { get; set; }
        public Vector3 preferVelocity { get; set; }
        public float maxSpeed { get; set; }

        public int triangle { get; set; }
        public short navLayer { get; set; }

        public IPhysicScene navScene { get { return null; } }

        public RvoData rvo { get; set; }

        /// <summary>
        /// Must be called to detach the camera from this point; SceneAct_CamRelease calls it for
        /// the point stored on the input.
        /// </summary>
        public void Dispose()
        {
            if (_ctrl != null)
            {
                _ctrl.RemoveFollower(this);
            }
        }
    }
    
    /// <summary>
    /// Sets the camera controller's elasticity and succeeds immediately, whether or not a
    /// controller exists.
    /// </summary>
    public sealed class SceneAct_CamElacticity : SceneActBase
    {
        public float elaticity;

        /// <summary>
        /// Marks the node COMPLETE in OnStart, so OnUpdate can return Success unconditionally.
        /// </summary>
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            if (SceneCenter.camCtrl != null)
            {
                SceneCenter.camCtrl.elaticity = elaticity;
            }
            GetContext<DefaultContext>(input).status = pure.database.structure.tree.CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }

    /// <summary>
    /// Makes the camera follow the host when lockCam is true and stops following it when false,
    /// then succeeds immediately.
    /// </summary>
    public sealed class SceneAct_CamLock : SceneActBase
    {
        public bool lockCam;
        
        /// <summary>
        /// Without a camera controller nothing changes, but the node still completes.
        /// </summary>
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            if (SceneCenter.camCtrl != null)
            {
                if (lockCam)
                {
                    SceneCenter.camCtrl.AssignFollower(input.host);
                }
                else
                {
                    SceneCenter.camCtrl.RemoveFollower(input.host);
                }
            }
            GetContext<DefaultContext>(input).status = pure.database.structure.tree.CompStatus.COMPLETE;
        }
        
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }

    /// <summary>
    /// Changes the main camera's orthographic size to a target size, either at once or by linear
    /// interpolation over duration seconds measured with input.now.
    /// </summary>
    public sealed class SceneAct_CamOrthSize : SceneActBase
    {
        /// <summary>
        /// Per-run state: start time, start size and the camera the tween writes to.
        /// </summary>
        private sealed class Context : BTContext
        {
            internal double startTime;

            internal float startSize;

            internal Camera camera;

            internal ICameraControl ctrl;

            protected override void Clean()
            {
                base.Clean();
                camera = null;
            }

            /// <summary>
            /// Writes go to both the camera and the controller's rawOrthsize, which keeps the two
            /// in agreement.
            /// </summary>
            internal float size
            {
                set
                {
                    camera.orthographicSize = value;
                    if (ctrl != null)
                        ctrl.rawOrthsize = value;
                }
            }
        }
        
        /// <summary>
        /// Target orthographic size; duration is in the same time units as input.now.
        /// </summary>
        public float size;
        
        public float duration;
        
        /// <summary>
        /// Picks one of three cases: already at the size (complete), near-zero duration (apply at
        /// once), or a timed change (RUNING).
        /// </summary>
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.startTime = input.now;
            ctx.camera = SceneCenter.mainCamera;
            ctx.ctrl = ctx.camera.GetComponent<ICameraControl>();
            // A size difference below 0.0001 counts as already reached, so no camera write
            // happens.
            if (Math.Abs(ctx.camera.orthographicSize - size) < 0.0001f)
            {
                ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
            else if (Math.Abs(duration) < 0.0001f)
            {
                // A duration under 0.0001 would make the progress ratio divide by almost zero, so
                // the size is applied directly instead.
                ctx.size = size;
            }
            else
            {
                // The start size is recorded only for a timed change; it is the Lerp origin used
                // on each update.
                ctx.startSize = ctx.camera.orthographicSize;
                ctx.status = pure.database.structure.tree.CompStatus.RUNING;
            }
        }
        
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING)
            {
                // Progress ratio. With a start size of 5, a target of 10, a duration of 2 and 1
                // time unit elapsed, k=0.5 and the size becomes 7.5. Once k reaches 1, the exact
                // target is written and the node completes.
                var k = (float)(input.now - ctx.startTime) / duration;
                if (k >= 1f)
                {
                    ctx.size = size;
                    ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
                }
                else
                {
                    ctx.size = Mathf.Lerp(ctx.startSize, size, k);
                }
            }

            return ctx.status == pure.database.structure.tree.CompStatus.RUNING
                ? BehaviorStatus.Running
                : BehaviorStatus.Success;
        }
    }

    /// <summary>
    /// Disposes the camera follow point held on the input, which hands the camera back, and
    /// succeeds.
    /// </summary>
    public sealed class SceneAct_CamRelease : SceneActBase
    {
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            var camera = input.cameraTarget;
            // The reference is cleared before Dispose, so later nodes do not find a disposed point
            // on the input and a new CamTween creates a fresh one.
            input.cameraTarget = null;
            if (camera != null) camera.Dispose();
            ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }

    /// <summary>
    /// Moves the camera follow point from one position toward another over time with easing. The
    /// endpoint lies a given fraction of the way between the two targets.
    /// </summary>
    public sealed class SceneAct_CamTween : SceneActBase
    {
        /// <summary>
        /// Holds the tween, the point being moved and the final destination for one run.
        /// </summary>
        private sealed class Context : BTContext
        {
            internal readonly TweenStruct<Vector3> tween = new TweenStruct<Vector3>();

            internal CameraTarget camera;

            internal Vector3 dst;

            internal void MoveTo(Vector3 v)
            {
                if (camera != null)
                {
                    camera.MoveTo(v);
                }
            }

            /// <summary>
            /// Snaps to the exact destination and marks completion. Only the context's reference is
            /// cleared; input.cameraTarget stays, so the camera keeps following the point.
            /// </summary>
            internal void Stop(Vector3 v)
            {
                MoveTo(v);
                clear();
                status = pure.database.structure.tree.CompStatus.COMPLETE;
            }

            private void clear()
            {
                tween.Reset();
                camera = null;
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
        
        /// <summary>
        /// from and to are resolved relative to the host. percent picks the endpoint on the line
        /// between them, startFromCurrent starts from the controller's current focus, and ease
        /// shapes the tween.
        /// </summary>
        public TargetObject from;

        public TargetObject to;

        public float percent;

        public float duration;

        public EaseType ease;

        public bool startFromCurrent;
        
        /// <summary>
        /// Sets up the tween when both endpoints resolve and a camera controller exists. Otherwise
        /// the node completes at once without moving anything.
        /// </summary>
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // Status starts as COMPLETE, so every early exit below (Quick mode, no controller,
            // unresolved targets) ends as Success rather than blocking the sequence.
            ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
            if (input.mode == ProcessMode.Quick) return;
            
            var ctrl = SceneCenter.camCtrl;
            if (ctrl == null) return;
            
            // An unresolved from or to target is logged as an error and leaves the node COMPLETE.
            Vector3 p;
            if (!from.TryGetPosition(input.host, out p))
            {
                GlobalLogger.Error(string.Format("from {0} is not target", from));
            }
            else
            {
                Vector3 toPos;
                if (!to.TryGetPosition(input.host, out toPos))
                {
                    GlobalLogger.Error(string.Format("to {0} is not target", to));
                }
                else
                {
                    // Endpoint example: from (0,0,0), to (10,0,0), percent 0.5 gives a destination
                    // of (5,0,0).
                    var dst = Vector3.Lerp(p, toPos, percent);
                    
                    // Reuses the follow point left by an earlier node if there is one;
                    // constructing a new one registers it with the controller.
                    var camera = input.cameraTarget;
                    if (camera == null)
                    {
                        camera = new CameraTarget();
                        input.cameraTarget = camera;
                    }
                    // With startFromCurrent the tween begins where the camera focus already is.
                    // Otherwise the controller is first snapped to the from position.
                    if (startFromCurrent)
                    {
                        p = ctrl.focusPosition;
                    }
                    else
                    {
                        ctrl.MoveTo(p);
                    }
                    camera.MoveTo(p);
                    ctx.camera = camera;
                    ctx.dst = dst;
                    ctx.status = pure.database.structure.tree.CompStatus.RUNING;
                    
                    // A duration at or below SceneInput.EPSILON jumps straight to the destination
                    // instead of starting a tween.
                    if(duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
                        ctx.Stop(dst);
                    else
                        ctx.tween.SetStartValue(p)
                            .SetEndValue(dst)
                            .SetDuration(duration)
                            .SetEaseType(ease)
                            .Play(input.now);
                }
            }
        }
        
        /// <summary>
        /// Each update moves the point to the tween's current value. When the tween reports
        /// STOPPED, the point is set exactly to dst and the node succeeds.
        /// </summary>
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING)
            {
                // A switch to Quick mode while running ends the move at the destination on the
                // next update.
                if (input.mode == ProcessMode.Quick)
                {
                    ctx.Stop(ctx.dst);
                }
                else
                {
                    ctx.MoveTo(ctx.tween.Update(input.now));
                    if (ctx.tween.state == TweenState.STOPPED)
                    {
                        ctx.Stop(ctx.dst);
                    }
                }
            }
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success
                : BehaviorStatus.Running;
        }
    }

    /// <summary>
    /// Succeeds when "the host's action mode equals mode" matches value, so value=false turns the
    /// check into "is not in that mode". Evaluated once in OnStart.
    /// </summary>
    public sealed class SceneCon_ActionMode : SceneActBase
    {
        public ActionMode mode;
        
        public bool value;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            // m is true when the host is in the configured mode; it is then compared with value.
            var m = input.host.mode == mode;
            ctx.status = m == value
                ? pure.database.structure.tree.CompStatus.COMPLETE
                : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
    
    /// <summary>
    /// Succeeds when the global career id equals careerId. The check runs once in OnStart and is
    /// never repeated.
    /// </summary>
    public sealed class SceneCon_Career : SceneActBase
    {
        public int careerId;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = BridgeCallEntity.careerId == careerId
                ? pure.database.structure.tree.CompStatus.COMPLETE
                : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }

    /// <summary>
    /// Compares the planar distance between the host and a target against a threshold. With
    /// untilSuccess it keeps checking on each update until the comparison holds.
    /// </summary>
    public sealed class SceneCon_DistanceCompare : SceneActBase
    {
        private sealed class Context : BTContext
        {
            /// <summary>
            /// Resolved once in OnStart; later checks read this object's current position.
            /// </summary>
            internal object target;

            /// <summary>
            /// Handles a GameObject or an IMovable. Any other object counts as not found, which
            /// makes the check fail.
            /// </summary>
            internal bool Get(out Vector3 pos)
            {
                pos = Vector3.zero;
                if (target is GameObject)
                {
                    pos = ((GameObject) target).transform.position;
                    return true;
                }
                if (target is IMovable)
                {
                    pos = ((IMovable)target).position;
                    return true;
                }
                return false;
            }

            protected override void Clean()
            {
                base.Clean();
                target = null;
            }
        }
        
        public TargetObject targetObj;
        
        /// <summary>
        /// Default threshold of 0.5 world units, applied through the compare type (for example less
        /// than or greater than).
        /// </summary>
        public float threshold = 0.5f;
        
        public ValueCompareType compare;
        
        public bool untilSuccess;

        /// <summary>
        /// Returns false when the target has no readable position, so a RUNING node keeps waiting
        /// rather than failing.
        /// </summary>
        private bool check(Context ctx, IMovable host)
        {
            Vector3 targetPos;
            if (!ctx.Get(out targetPos))
            {
                return false;
            }
            // The distance is measured after the ToVec2 projection, so one axis of the 3D offset
            // does not count.
            var dist = (host.position - targetPos).ToVec2().magnitude;
            return dist.Compare(threshold, compare);
        }
        
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // If the target cannot be resolved the node fails at once, regardless of untilSuccess.
            if (!targetObj.TryGet(input.host, out ctx.target))
            {
                ctx.status = pure.database.structure.tree.CompStatus.FAILURE;
            }
            else
            {
                if (check(ctx, input.host))
                {
                    ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
                }
                else
                {
                    // With untilSuccess, a failed first check leaves the node RUNING so OnUpdate
                    // retries it; without it, the node fails at once.
                    ctx.status = untilSuccess ? pure.database.structure.tree.CompStatus.RUNING : pure.database.structure.tree.CompStatus.FAILURE;
                }
            }
        }
        
        /// <summary>
        /// Maps COMPLETE to Success, RUNING to Running and everything else to Failure.
        /// </summary>
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING)
            {
                if (check(ctx, input.host))
                {
                    ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
                }
            }

            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success
                : ctx.status == pure.database.structure.tree.CompStatus.RUNING
                    ? BehaviorStatus.Running
                    : BehaviorStatus.Failure;
        }
    }

    /// <summary>
    /// Succeeds when the global gender, as an int, equals the configured Gender value; evaluated
    /// once in OnStart.
    /// </summary>
    public sealed class SceneCon_Gender : SceneActBase
    {
        public Gender gender;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = BridgeCallEntity.gender == (int) gender
                ? pure.database.structure.tree.CompStatus.COMPLETE
                : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }

    /// <summary>
    /// Checks whether a mission is in a given state through the Lua mission bridge. With
    /// untilSuccess in Normal mode it waits for mission change events until the result equals
    /// compare.
    /// </summary>
    public class SceneCon_HasMission : SceneActBase
    {
        /// <summary>
        /// Caches the mission query result, which is refreshed only by OnMissionChange;
        /// UpdateContext reads the cached flag.
        /// </summary>
        private class Context : BTContext
        {
            internal bool hasMission;

            internal int missionId;

            internal int missionStatus;

            /// <summary>
            /// Called once at start and afterwards by the mission manager on each change while the
            /// listener is registered.
            /// </summary>
            internal void OnMissionChange()
            {
                hasMission = BridgeLuaMissionManager.HasMission(missionId, missionStatus);
            }

            /// <summary>
            /// Unregisters the change listener so a finished or reset node stops receiving mission
            /// events.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                hasMission = false;
                missionId = -1;
                missionStatus = 0;
                BridgeLuaMissionManager.RemoveListener(OnMissionChange);
            }
        }
        
        public int missionId;

        public bool compare;

        public MissionStatus missionStatus;

        public bool untilSuccess;

        public bool debug;

        public bool useDebug;

        /// <summary>
        /// Takes a fresh query first, then subscribes to changes only if the node has to wait.
        /// </summary>
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.missionId = missionId;
            ctx.missionStatus = (int) missionStatus;
            ctx.OnMissionChange();
            UpdateContext(ctx, input.mode);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING)
            {
                BridgeLuaMissionManager.AddListener(ctx.OnMissionChange);
            }
        }

        /// <summary>
        /// COMPLETE when the cached result equals compare; otherwise RUNING or FAILURE as described
        /// below.
        /// </summary>
        private void UpdateContext(Context ctx, ProcessMode mode)
        {
            var r = HasMission(ctx) == compare;
            if (r)
            {
                ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
            else
            {
                // Waiting is allowed only in Normal mode. Quick passes resolve to COMPLETE or FAILURE at
                // once.
                if (untilSuccess && mode == ProcessMode.Normal)
                {
                    ctx.status = pure.database.structure.tree.CompStatus.RUNING;
                }
                else
                {
                    ctx.status = pure.database.structure.tree.CompStatus.FAILURE;
                }
            }
        }

        /// <summary>
        /// While RUNING, re-evaluates the cached flag each update. The flag itself changes only
        /// when the listener fires.
        /// </summary>
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING)
            {
                UpdateContext(ctx, input.mode);
            }

            return ctx.status == pure.database.structure.tree.CompStatus.RUNING
                ? BehaviorStatus.Running
                : ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                    ? BehaviorStatus.Success
                    : BehaviorStatus.Failure;
        }

        /// <summary>
        /// Reads the cached value and does not query the mission manager.
        /// </summary>
        private bool HasMission(Context ctx)
        {
            return ctx.hasMission;
        }
    }
    
    /// <summary>
    /// Succeeds when "the scene has been entered" equals compare, so compare=false asks that the
    /// scene has not been entered yet. Evaluated once in OnStart.
    /// </summary>
    public class SceneCon_HasScene : SceneActBase
    {
        public int sceneId;

        public bool compare;

        public bool debug;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = check()
                ? pure.database.structure.tree.CompStatus.COMPLETE
                : pure.database.structure.tree.CompStatus.FAILURE;
            }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success
                : BehaviorStatus.Failure;
        }

        private bool check()
        {
            return SceneManager.HasEnterScene(sceneId) == compare;
        }
    }

    /// <summary>
    /// Checks whether a station record exists, matched against compare. The station comes from an
    /// instance id or, failing that, from the host NPC's extra data.
    /// </summary>
    public class SceneCon_HasStation : SceneActBase
    {
        public int station;

        public bool untilSuccess;

        public bool compare;

        public bool debug;

        public bool debugValue;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            // With untilSuccess a miss leaves the node RUNING, and OnUpdate asks again on each
            // update.
            var r = get_result(input.host);
            if (r)
            {
                ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
            else
            {
                ctx.status = untilSuccess
                    ? pure.database.structure.tree.CompStatus.RUNING
                    : pure.database.structure.tree.CompStatus.FAILURE;
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING)
            {
                if (get_result(input.host))
                {
                    ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
                }
            }
            // Only COMPLETE gives Success. Otherwise untilSuccess decides between Running and
            // Failure, so a node waiting for a record keeps reporting Running.
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success
                : untilSuccess
                    ? BehaviorStatus.Running : BehaviorStatus.Failure;
        }

        private bool get_result(IModelEntity en)
        {
            var id = get_station_id(en);
            return StationManager.HasStationRecord(id) == compare;
        }

        /// <summary>
        /// An id of -1 skips the instance lookup. When the lookup or the fallback finds no station
        /// component, the method throws instead of returning a default id.
        /// </summary>
        private int get_station_id(IModelEntity host)
        {
            NpcFuncStation_Dll go = null;
            if (station != -1)
            {
                go = station.InstanceIdToObject<NpcFuncStation_Dll>();
            }
            // Falls back to the NpcFuncStation_Dll stored as extra data on the host's NPC data
            // when no object was found by id.
            if (!go)
            {
                var aux = host.data as Aux_Npc;
                if (aux != null)
                {
                    go = aux.GetExtraData<NpcFuncStation_Dll>();
                }
            }

            if (!go || (UnityEngine.Object)go == null) throw new UnityException("no post found at " + station);
            
            return go.stationId;
        }
    }

    /// <summary>
    /// Reads a numeric amount through the Lua bridge by source name and id, and compares it with
    /// value using the configured compare type; evaluated once.
    /// </summary>
    public sealed class SceneCon_HasThing : SceneActBase
    {
        public string source;

        public int sourceId;

        public ValueCompareType compare;

        public float value;

        public bool debug;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = check()
                ? pure.database.structure.tree.CompStatus.COMPLETE
                : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }

        private bool check()
        {
            var v = BridgeCallLua.GetThing(source, sourceId);
            return v.Compare(value, compare);
        }
    }

    /// <summary>
    /// Succeeds when the global hero id equals heroId; evaluated once in OnStart.
    /// </summary>
    public sealed class SceneCon_Hero : SceneActBase
    {
        public int heroId;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = BridgeCallEntity.heroId == heroId
                ? pure.database.structure.tree.CompStatus.COMPLETE
                : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }

    /// <summary>
    /// Checks the navigation layer of either the host or, with forHost, the camera's follow target.
    /// Succeeds when "is on layer" equals value, and with untilSuccess it retries each update.
    /// </summary>
    public sealed class SceneCon_NavLayerCheck : SceneActBase
    {
        public bool forHost;
        
        public int layer;

        public bool value;

        public bool untilSuccess;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            if (is_yes(input))
            {
                ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
            else
            {
                ctx.status = untilSuccess ? pure.database.structure.tree.CompStatus.RUNING : pure.database.structure.tree.CompStatus.FAILURE;
            }
        }

        private bool is_yes(SceneInput input)
        {
            // forHost selects SceneCenter.followTarget, which is cast to IModelEntity, instead of
            // the tree's own host.
            var en = forHost ? (IModelEntity) SceneCenter.followTarget : input.host;
            var r = en.navLayer == layer;
            return r == value;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING && is_yes(input))
            {
                ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
            // The stored status is turned into the returned BehaviorStatus by the Get extension.
            return ctx.status.Get();
        }
    }

    /// <summary>
    /// Finds which entry in list, a set of object instance ids, is nearest to the chosen entity,
    /// and succeeds when its position in the list equals index.
    /// </summary>
    public sealed class SceneCon_NeareatObj : SceneActBase
    {
        public bool forHost;
        
        public int[] list;

        public int index;
        
        private IModelEntity get_entity(SceneInput input)
        {
            if (forHost)
            {
                return SceneCenter.followTarget as IModelEntity;
            }
            return input.host;
        }
        
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            do_check(input, ctx);
        }

        /// <summary>
        /// Computes the nearest entry and stores COMPLETE or FAILURE on the context, or RUNING when
        /// there is no entity yet.
        /// </summary>
        private void do_check(SceneInput input, IBTContext ctx)
        {
            var en = get_entity(input);
            // A missing entity, such as no follow target yet with forHost, leaves the node RUNING
            // so it is retried on the next update.
            if (en == null)
            {
                ctx.status = pure.database.structure.tree.CompStatus.RUNING;
                return;
            }
            // select starts at 0. If the list is empty or no id resolves to an object, entry 0 is
            // chosen, so index 0 succeeds.
            int select = 0;
            var selectDist = float.MaxValue;
            var sp = en.position;
            for (int i = 0, max = list.Length; i < max; ++i)
            {
                var id = list[i];
                var go = id.InstanceIdToObject<GameObject>();
                if (!go)
                {
                    GlobalLogger.Error(string.Format("{0} id={1}is not gameobject", i, list[i]));
                    continue;
                }
                // Squared 3D distance is enough for ordering and avoids a square root.
                var dist = (go.transform.position - sp).sqrMagnitude;
                // Strict less-than means ties keep the earlier entry. For example, two objects
                // both 3 units away select the lower index.
                if (dist < selectDist)
                {
                    select = i;
                    selectDist = dist;
                }
            }

            ctx.status = select == index
                ? pure.database.structure.tree.CompStatus.COMPLETE
                : pure.database.structure.tree.CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING)
            {
                do_check(input, ctx);
            }
            return ctx.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? BehaviorStatus.Success
                : ctx.status == pure.database.structure.tree.CompStatus.RUNING
                    ? BehaviorStatus.Running
                    : BehaviorStatus.Failure;
        }
    }

    /// <summary>
    /// Compares the host NPC's enterIdleCount with count; a host whose data is not NPC data fails.
    /// </summary>
    public sealed class SceneCon_NpcEnterIdleCount : SceneActBase
    {
        public ValueCompareType compare;

        public int count;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            var aux = input.host.data as Aux_Npc;
            if (aux != null)
            {
                // The integer count is compared through the float compare helper.
                ctx.status = FloatMathExtensions.Compare(aux.enterIdleCount, count, compare)
                    ? pure.database.structure.tree.CompStatus.COMPLETE
                    : pure.database.structure.tree.CompStatus.FAILURE;
            }
            else
            {
                ctx.status = pure.database.structure.tree.CompStatus.FAILURE;
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status.Get();
        }
    }
}
