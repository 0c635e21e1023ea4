/*
 * Client-side entity standing in for a firefx bullet; it is moved by server positions rather than
 * by an emitter. Each tick it smooths toward serverPos unless binding is set, reinserts itself
 * into the scene AOI when it moved, and runs its auxiliaries. It disposes itself when marked for
 * end-of-frame disposal or older than 120 seconds. Most bullet and launcher members are plain
 * properties or empty methods.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.firefx.bullet.emit;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using game.manager;
using game.physic;
using pure.physic;
using pure.stateMachine.core;
using pure.ticker;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.client {
    /// <summary>
    /// firefx引擎生成的, 某些表现比较特别的子弹, 特化以增强效果表现
    /// </summary>
    public class ClientBullet : ComplexEntity, IBullet, IBulletLauncher, IScalable {
        /// <summary>
        /// Construction time, compared against the tick time to cap the bullet's life.
        /// </summary>
        private readonly double _birth;
        private Vector3 _velocity;
        /// <summary>
        /// Target that update_position smooths toward. Action_RemoveEntity writes it when the
        /// server reports a non-zero position.
        /// </summary>
        public Vector3 serverPos;
        /// <summary>
        /// When true, smoothing is skipped and only MoveTo callers, such as Aux_ClientBulletBind,
        /// change the position.
        /// </summary>
        public bool binding;
        private const double MAX_BULLET_LIFE = 120; //如果一个子弹, 120s还没消灭, 他肯定消失了(销毁原来做的有问题)

        public override void Initialize() {
        }


        #region ========IBullet

        public Transform space { get; set; }

        public bool sycnLayer { get; set; }

        public int spaceLayer { get; set; }

        /// <summary>
        /// Always reports playing; assignments are ignored.
        /// </summary>
        public bool playing {
            get => true;
            set { }
        }

        public bool stopped { get; set; }

        /// <summary>
        /// Position before the latest change, set by both MoveTo and update_position.
        /// </summary>
        public Vector3 prevPosition { get; private set; }

        public bool isFlyBullet { get; set; }

        public Vector3 groudPosition { get; set; }

        public float delay { get; set; }

        public TimeScaleType delayScaleType { get; set; }

        public OrientMode orientMode { get; set; }

        public Vector3 destinty { get; set; }

        public bool visible { get; set; }

        public int index { get; set; }

        public int cntSibling { get; set; }

        public int cntBounce { get; set; }

        public IModelEntity target { get; set; }

        public IFireFxControl controller => null;

        public IModelEntity host => null;

        public TimeScale timeScale { get; set; }

        public TimeScaleType timeScaleType { get; set; }

        #endregion

        #region =============IMovable

        public Vector3 position { get; private set; }

        public Vector3 localPosition => position;

        public float radius { get; set; }

        public float height { get; set; }

        public float speed { get; set; }

        public IAoiBlock aoiblock { get; set; }

        public IAoi aoi { get; }

        public PhysicStatus physicStatus { get; set; }

        public Movement movement { get; set; }

        /// <summary>
        /// Zero assignments are ignored, so the last non-zero velocity is kept. The same field is
        /// also the SmoothDamp state.
        /// </summary>
        public Vector3 velocity {
            get => _velocity;
            set {
                if (value == Vector3.zero) return;
                _velocity = value;
            }
        }

        public Vector3 preferVelocity { get; set; }

        public float maxSpeed { get; set; }

        public int triangle { get; set; }

        public short navLayer { get; set; }

        public IPhysicScene navScene => null;

        public RvoData rvo { get; set; }


        #endregion

        #region ================IRotatable

        public Quaternion rotate { get; set; }

        public float orientation { get; set; }

        public float localOrient => orientation;

        #endregion

        public float scale { get; set; } = 1;

        /// <summary>
        /// Registers with the scene AOI, takes the scene root as space when it exists, and starts
        /// visible and server-controlled.
        /// </summary>
        public ClientBullet() {
            aoi = SceneCenter.aoi;
            if (SceneCenter.root)
                space = SceneCenter.root.transform;
            physicStatus = (PhysicStatus)0;
            visible = true;
            serverControl = true;
            _birth = SystemTime.GetTime();
        }


        public void AddTimeScale(TimeScaleData val) {
        }

        /// <summary>
        /// 0 for a null target.
        /// </summary>
        public float DistanceTo(IMovable tgt) {
            if (tgt == null) return 0f;
            return (tgt.position - position).magnitude;
        }

        public void Init(BulletEmitBase emit, IBulletLauncher launcher, FireFxInput input, FireFxOutput output) {
        }

        public void LookAt(Vector3 p) {
        }

        public void LookAt(IMovable p) {
        }

        /// <summary>
        /// Moving to the same point does nothing, so prevPosition keeps the last real move.
        /// Otherwise the previous point is stored and the bullet is reinserted into the AOI.
        /// </summary>
        public void MoveTo(Vector3 p) {
            if (position == p) {
                return;
            }

            prevPosition = position;
            position = p;
            if (aoi != null) {
                aoi.Insert(this);
            }
        }

        public void PopTimeScale() {
        }

        public IDictionary<long, int> targetHit {
            get { return null; }
        }


        public void Start() {
            //entity的生命周期是由bullet来的
        }

        public override void Tick(double now) {
            if (isDisposed)
                return;
            update_position();
            UpdateAuxiliary(now);
            // Age is now minus birth: birth 100 and now 221 give 121, which exceeds 120 and
            // disposes the bullet.
            if (this.disposeAtEndFrame || now - this._birth > 120) {
                this.Dispose();
            }
        }

        private void update_position() {
            Vector3 origin = position;
            var next = origin;
            if (!binding) {
                float smooth = GameTicker.bulletSmooth;
                float maxSpeed = GameTicker.bulletMaxSpeed;
                // _velocity persists between ticks, so the bullet eases toward serverPos at no
                // more than GameTicker's bullet speed cap.
                next = Vector3.SmoothDamp(origin, serverPos, ref _velocity, smooth, maxSpeed, Time.deltaTime);
            }

            // Nothing changes when the position did not move, so the AOI is not touched.
            if (origin == next) return;
            prevPosition = position;
            position = next;
            if (aoi != null) aoi.Insert(this);
        }

        /// <summary>
        /// After base disposal the bullet also leaves its AOI block, if it has one.
        /// </summary>
        protected override void DoDispose(bool disposing) {
            base.DoDispose(disposing);
            if (aoiblock != null) {
                aoiblock.Remove(this);
            }
        }
    }
}
