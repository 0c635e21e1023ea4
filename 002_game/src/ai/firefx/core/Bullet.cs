/*
 * A bullet entity that steps its own behavior-tree branch on each tick, using an input and output
 * pair separate from the launcher's. The constructor binds the root and branch node, IBullet.Init
 * copies targets, emitter, controller, host and result from the launcher's input and output, and
 * IBullet.Start registers with the ticker and either runs at once or waits out delay. Tick then
 * moves the status from WAIT to RUNING to COMPLETE: it refreshes the time scale, steps the tree,
 * reinserts the bullet into the AOI after it moves, and disposes it when the tree ends or
 * disposeAtEndFrame is set. Disposal stops the tree, disposes the input, output and time-scale
 * list, and removes the bullet from its AOI block.
 */
using System;
using System.Collections.Generic;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.core;
using pure.utils.memory;
using pure.utils.task;
using pure.utils.timeScale;

using UnityEngine;
using ai = game.ai;
using pure.utils.mathTools;

namespace game.ai.firefx.core
{
    public class Bullet : ComplexEntity, game.ai.firefx.interfaces.IBullet, game.ai.firefx.interfaces.IBulletLauncher, game.physic.IMovable, game.ai.entity.IRotatable, game.ai.entity.IScalable, pure.behavior.IBTRunner, pure.ticker.IRunner
    {
        /// <summary>
        /// Always reads 0, and assignments are discarded.
        /// </summary>
        public float speed { get { return 0; } set { } }
        public bool sycnLayer { get; set; }
        public Transform world { get; set; }
        public Vector3 localPosition => position;
        public float radius { get; set; }
        public float height { get; set; }
        /// <summary>
        /// Scene-wide AOI, read on each access; Tick checks it for null before inserting the bullet
        /// after a move.
        /// </summary>
        public game.physic.IAoi aoi => game.manager.SceneCenter.aoi;

        public pure.physic.PhysicStatus physicStatus { get; set; }
        public pure.physic.Movement movement { get; set; }
        public game.physic.IAoiBlock aoiblock { get; set; }

        /// <summary>
        /// Stays -1 until Init copies the host's runtime id.
        /// </summary>
        public int runnerId { get; private set; }

        /// <summary>
        /// Falls back to -1 here and to an empty key in sourceKey once disposal has cleared the
        /// root.
        /// </summary>
        public int sourceId => _root != null ? _root.treeSourceId : -1;
        public string sourceKey => _root != null ? _root.treeSourceKey : string.Empty;

        [NonSerialized]
        private Vector3 _position;

        [NonSerialized]
        private float _orientation;
        /// <summary>
        /// _rotate and _orientation (yaw in degrees) are kept in step by the orientation and rotate
        /// setters.
        /// </summary>
        private Quaternion _rotate;
        /// <summary>
        /// WAIT while the delay runs, RUNING while the tree is stepped, COMPLETE once the tree ends
        /// or the bullet is disposed; Tick treats FAILURE the same as COMPLETE.
        /// </summary>
        private CompStatus _status;

        /// <summary>
        /// _prevTime and _passTime are the pair TimeScale.CalcTime advances during the delay;
        /// _startTime is the origin of bulletLife.
        /// </summary>
        private double _prevTime;
        private double _passTime;
        private double _startTime;
        private FireFxRoot _root;
        private BehaviorTree<ai.firefx.input.FireFxInput, ai.firefx.input.FireFxOutput> _node;
        private TimeScaleList _timeScales = new TimeScaleList();
        /// <summary>
        /// MoveTo sets the Position flag, and Tick clears it after reinserting into the AOI.
        /// </summary>
        private InvalidateCache _invalidate;

        public bool Done { get; private set; }
        public Vector3 velocity { get; set; }
        public Vector3 preferVelocity { get; set; }
        public float maxSpeed { get; set; }
        public int triangle { get; set; }
        public short navLayer { get; set; }
        public physic.IPhysicScene navScene { get; }
        public physic.RvoData rvo { get; set; }
        public Vector3 prevPosition { get; private set; }
        public Vector3 groudPosition { get; set; }
        public bool stopped { get; set; }
        public int cntBounce { get; set; }

        public ai.entity.OrientMode orientMode { get; set; }
        public int groupPhase { get; set; }
        public int loops { get; set; }
        public bool autoDispose { get; set; }
        public Vector3 destinty { get; set; }

        public ai.firefx.interfaces.IFireFxControl controller { get; private set; }
        public ai.entity.IModelEntity host { get; private set; }
        public int index { get; set; }
        public int cntSibling { get; set; }
        public float delay { get; set; }
        public TimeScaleType delayScaleType { get; set; }
        public TimeScaleType timeScaleType { get; private set; }
        public TimeScale timeScale { get; private set; }
        public ai.entity.IModelEntity target { get; set; }
        public float scale
        {
            get;set;
        }
        public Vector3 position => _position;
        
        public float orientation
        {
            get { return _orientation; }
            set
            {
                // Changes under 0.00001 degrees are ignored, so the quaternion is not rebuilt for
                // float noise.
                if (Mathf.Abs(_orientation - value) > 0.00001f)
                {
                    _orientation = value;
                    _rotate = Quaternion.Euler(new Vector3(0, _orientation, 0));
                }
            }
        }

        public float localOrient { get { return _orientation; } }

        public Quaternion rotate
        {
            get { return _rotate; }
            set
            {
                _rotate = value;
                // Unity's eulerAngles.y lies in 0 to 360, so setting rotate normalises
                // orientation; a yaw of -90 reads back as 270.
                _orientation = value.eulerAngles.y;
            }
        }

        public bool isFlyBullet { get; set; }

        public Transform space
        {
            // Uses the assigned world, or the scene root when world is unset or its Unity object
            // is destroyed.
            get { return world ? world : game.manager.SceneCenter.rootTransform; }
        }

        public int spaceLayer
        {
            // Layer of world when present, otherwise the renderLayer field.
            get { return world ? world.gameObject.layer : renderLayer; }
        }

        public bool visible { get; set; } = true;
        public bool playing { get; set; }
        public int renderLayer = 18;
        public IDictionary<long, int> targetHit { get; } = new Dictionary<long, int>();

        /// <summary>
        /// The bullet's own input and output: every tree call made by this class passes these, and
        /// disposal disposes both.
        /// </summary>
        private ai.firefx.input.BulletInput _input = new ai.firefx.input.BulletInput();
        private ai.firefx.input.BulletOutput _output = new ai.firefx.input.BulletOutput();

        /// <summary>
        /// Binds the root and branch node and gives the input the root's work data. The defaults
        /// are triangle -1, a unit time scale, runnerId -1 until Init, and scale 1.
        /// </summary>
        public Bullet(FireFxRoot root, BehaviorTree<ai.firefx.input.FireFxInput, ai.firefx.input.FireFxOutput> node)
        {
            _root = root;
            _node = node;
            _input.root = root;
            _input.workData = root.GetWorkData();

            triangle = -1;
            timeScale = new TimeScale(1, 1);
            navScene = null;
            runnerId = -1;
            scale = 1;
        }

        /// <summary>
        /// Must run before Start, because Start and Tick read host, which is set only here. Targets
        /// are added one by one to the bullet's own list, while potentialTargets is the
        /// controller's list itself; cntSibling takes the emitter's particle count.
        /// </summary>
        void ai.firefx.interfaces.IBullet.Init(ai.firefx.bullet.emit.BulletEmitBase emit, ai.firefx.interfaces.IBulletLauncher launcher, ai.firefx.input.FireFxInput input, ai.firefx.input.FireFxOutput output)
        {
            _input.potentialTargets = input.ctrl.potentialTargets;
            _input.currentTarget = input.currentTarget;
            foreach (var target in input.targets) _input.targets.Add(target);

            _input.emit = emit;
            _input.launcher = launcher;
            _input.ctrl = input.ctrl;
            cntSibling = emit.numParticle;
            controller = input.ctrl;

            host = input.host;
            _output.CopyResultFrom(output);
            _input.bullet = this;
            runnerId = input.host.runtimeId;
        }

        /// <summary>
        /// A zero delay starts the tree on this call; otherwise the bullet waits in WAIT and Tick
        /// counts scaled time from the host's current time.
        /// </summary>
        void ai.firefx.interfaces.IBullet.Start()
        {
            // Registration happens in both branches, so a delayed bullet is ticked while it waits.
            ticker.Add(this);
            // Only an exact 0 starts at once; any other delay, even a tiny or negative one, goes
            // through WAIT and starts on a later Tick.
            if (delay.Equals(0))
            {
                do_start();
            }
            else
            {
                _status = CompStatus.WAIT;
                // The delay accumulator starts from the host's clock.
                _prevTime = host.time.time;
            }
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Adds a local scale that update_timescale multiplies into the controller's scale on each
        /// Tick; PopTimeScale removes one.
        /// </summary>
        public void AddTimeScale(TimeScaleData val)
        {
            _timeScales.Add(val);
        }

        public void PopTimeScale()
        {
            _timeScales.Pop();
        }

        public void Enter()
        {
        }

        public override void Tick(double now)
        {
            // Refreshed first, so the delay accumulation below uses this tick's scale.
            update_timescale(now);

            switch (_status)
            {
                case CompStatus.COMPLETE:
                case CompStatus.FAILURE:
                    // A finished bullet does nothing further, not even an AOI update.
                    return;
                case CompStatus.WAIT:
                {
                    timeScale.CalcTime(now, delayScaleType, ref _prevTime, ref _passTime);

                    // do_start runs within this tick, but the tree is first stepped on the next
                    // Tick because the switch breaks here.
                    if (_passTime >= delay) do_start();
                    break;
                }
                case CompStatus.RUNING:
                {
                    update_tree(now);
                    break;
                }
            }

            // update_tree sets COMPLETE when the tree ends, so this stops before auxiliaries or
            // the AOI are touched.
            if (_status == CompStatus.COMPLETE) return;

            UpdateAuxiliary(now);

            // disposeAtEndFrame comes from the base class; when it is set, the bullet disposes
            // itself here instead of refreshing the AOI.
            if (disposeAtEndFrame)
            {
                Dispose();
            }
            else if (_invalidate.IsInvalidate(InvalidateType.Position))
            {
                // Clearing here lets the next MoveTo record a fresh prevPosition.
                _invalidate.Clear();
                if (aoi != null) aoi.Insert(this);
            }
        }

        public void Exit()
        {
        }

        /// <summary>
        /// Forwards to each direct child of the branch node, not to the node itself; Resume does
        /// the same.
        /// </summary>
        public void Pause()
        {
            if (_node == null) return;
            for (int i = 0; i < _node.numChildren; i++)
            {
                _node.GetChildAt(i).Pause(_input, _output);
            }
        }

        public void Resume()
        {
            if (_node == null) return;
            for (int i = 0; i < _node.numChildren; i++)
            {
                _node.GetChildAt(i).Resume(_input, _output);
            }
        }

        private void do_start()
        {
            // Tree start time from the host clock; bulletLife is measured as now minus this value.
            _startTime = host.time.time;
            _status = CompStatus.RUNING;
        }

        private void update_tree(double now)
        {
            // Does nothing once disposal has cleared the root.
            if (_root == null) return;

            _input.now = now;
            _input.bulletLife = (float)(now - _startTime);
            // Emptied before every step, so it holds only targets added during this step.
            _input.newTargets.Clear();

            var status = bt_update(_node, _input, _output);
            switch (status)
            {
                case BehaviorStatus.Success:
                case BehaviorStatus.Failure:
                    _status = CompStatus.COMPLETE;
                    Done = true;
                    Dispose();
                    break;
            }
        }

        /// <summary>
        /// Runs the branch's children in order like a sequence that resumes. Disabled children and
        /// children whose status is COMPLETE are skipped, Success moves on within the same tick,
        /// and the first Failure or Running is returned. For children A, B and C, where A reports
        /// COMPLETE and B returns Running, the result is Running and C is not reached. With no
        /// children the result is Success at once, which ends the bullet.
        /// </summary>
        private static BehaviorStatus bt_update(BehaviorTree<ai.firefx.input.FireFxInput, ai.firefx.input.FireFxOutput> node, ai.firefx.input.FireFxInput input, ai.firefx.input.FireFxOutput output)
        {
            var cntChildren = node.numChildren;
            for (int i = 0; i < cntChildren; i++)
            {
                var child = node.GetChildAt(i);
                if (!child.enabled) continue;
                if (child.GetStatus(input) == CompStatus.COMPLETE) continue;
                
                var behaviorStatus = child.Update(input, output);

                switch (behaviorStatus)
                {
                    case BehaviorStatus.Success:
                        continue;
                    case BehaviorStatus.Failure:
                    case BehaviorStatus.Running:
                        return behaviorStatus;
                    default:
                        // Any other status value throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return BehaviorStatus.Success;

        }

        /// <summary>
        /// Edge-to-edge distance, the centre distance minus both radii, so overlapping bodies give
        /// a negative value: centres 5 apart with radii 1 and 0.5 give 3.5.
        /// </summary>
        public float DistanceTo(game.physic.IMovable tgt)
        {
            if (tgt == this) return 0;
                
            var dis = (tgt.position - position).magnitude;
            return dis - (tgt.radius + radius);
        }

        public void MoveTo(Vector3 coords)
        {
            if (position != coords)
            {
                // prevPosition is taken only on the first move since the flag was last cleared, so
                // several moves within one tick keep the position from before the first.
                if (!_invalidate.IsInvalidate(InvalidateType.Position))
                {
                    prevPosition = _position; //保留旧的位置
                    _invalidate.Invalidate(InvalidateType.Position);
                }
                _position = coords;
            }
        }

        public void LookAt(Vector3 tgt)
        {
            // Goes through the orientation setter, so the quaternion follows.
            orientation = VectorMath.CalcOrientation(tgt - position);
        }

        public void LookAt(game.physic.IMovable tgt)
        {
            if (tgt != null)
                LookAt(tgt.position);
        }

        private void update_timescale(double now)
        {
            if (controller != null)
            {
                timeScaleType = _input.timeScaleType;
                // The controller's scale at now times the local list's scale, so 0.5 and 2 give 1.
                // Before Init sets a controller, the previous value, which starts at 1, is kept.
                timeScale = controller.GetTimeScale(now) * _timeScales.GetScale(now, time.frame);
            }
        }

        private void dispose_self()
        {
            // The tree is stopped only while node, input and output all exist, so a second
            // disposal skips it.
            if (_node != null && _input != null && _output != null)
            {
                _node.Stop(_input, _output);
                _node = null;
            }

            _input?.Dispose();
            _output?.Dispose();
            _timeScales?.Dispose();

            // Nulling these makes later calls to update_tree, Pause and Resume return early.
            _timeScales = null;
            _input = null;
            _output = null;
            _root = null;
            _node = null;
            _status = CompStatus.COMPLETE;

            if (aoiblock != null)
            {
                aoiblock.Remove(this);
            }
        }

        protected override void DoDispose(bool disposing)
        {
            // Base disposal runs before the bullet's own teardown.
            base.DoDispose(disposing);
            dispose_self();
        }
    }
}
