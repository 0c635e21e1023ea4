/*
 * Plays a fire-effect tree on a preview model for a portrait. StartAction resolves the FireFxRoot
 * once, either from the source component or by looking up the file name of firefx. Play then wraps
 * the model in a stationary FireHero entity with a neutral Aux, adds it to a private ticker heap
 * driven from Update, and creates a FireCtrl. That controller registers with the main-thread
 * ticker and spawns bullets in the given world that tick on this component. On completion the
 * controller is disposed and onComplete fires; disabling the component disposes every entity and
 * the controller.
 */
#region

using System;
using game.ai.entity;
using game.ai.firefx.bullet.emit;
using game.ai.firefx.core;
using game.ai.firefx.interfaces;
using game.ai.runner;
using game.mono.ai;
using game.mono.data;
using pure;
using pure.assetdb;
using pure.entity.interfaces;
using pure.refactor.attributes;
using pure.stateMachine.core;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.events.simple;
using pure.utils.fileTools;
using UnityEngine;

#endregion

namespace game.ui
{
    public abstract class PortraitSkill_Dll : MonoBehaviour, IPortraitAct, IEntityTicker
    {
        public string firefx;

        [TypeLimite(typeof(MonoBehaviour), new Type[] { typeof(TreeSource<FireFxRoot>) })]
        public Component source;

        /// <summary>
        /// Cached after the first resolution, so later changes to firefx or source have no effect
        /// while this holds a value.
        /// </summary>
        [NonSerialized] public FireFxRoot fxRoot;
        public SkillTrigger triggerType;
        public GameObject host;
        public Transform targetPos;
        public Transform space;
        private Transform _world;
        private GameObject _model;
        private FireCtrl _fireControl;

        /// <summary>
        /// Holds the FireHero and any entity passed to Add; Update runs it against SystemTime.
        /// </summary>
        private TickerHeap _heap = new TickerHeap();

        public SimpleEvent onComplete { get; } = new SimpleEvent();

        protected virtual void Update()
        {
            _heap.Execute(SystemTime.GetTime());
        }

        public T Add<T>(T t) where T : class, IEntity
        {
            _heap.Add(t);
            return t;
        }

        public T Remove<T>(T t) where T : class, IEntity
        {
            _heap.Remove(t);
            return t;
        }

        public void Dispose()
        {
            // Each entity is disposed before the heap is cleared. onComplete listeners are removed
            // as well, so subscribers must add them again after a re-enable.
            _heap.Foreach(o => ((IEntity) o).Dispose());
            _heap.Clear();

            remove_control();
            onComplete.RemoveAllListeners();
        }

        public virtual void StartAction(GameObject model, Transform world)
        {
            _model = model;
            _world = world;
            if (fxRoot == null)
            {
                // A source component of the tree type takes priority; otherwise firefx is looked
                // up by file name alone, and the full firefx path is kept as sourceFile.
                if (source is TreeSource<FireFxRoot>)
                {
                    fxRoot = ((TreeSource<FireFxRoot>) (object) source).GetControl();
                }
                else
                {
                    var fileName = FileTools.GetFileName(firefx);
                    if (TreeFileUtils.TryGet(fileName, out fxRoot))
                    {
                        fxRoot.sourceFile = firefx;
                    }
                }
            }

            if (fxRoot != null)
            {
                Play(fxRoot);
            }
            else
            {
                pure.utils.debug.GlobalLogger.Error($"{firefx} is not a fire tree");
            }
        }

        protected void Play(FireFxRoot fire)
        {
            // Disposes any running controller first, so at most one FireCtrl exists at a time.
            remove_control();

            var runnerHost = new FireHero(_model);
            runnerHost.Attach<Aux>(new Aux());
            runnerHost.buffCollection.isPortait = true; //用来去除物理攻击
            _heap.Add(runnerHost);

            // Without targetPos, a point one unit ahead of the model is used.
            var target = targetPos
                ? targetPos.position
                : _model.transform.position + _model.transform.rotation * Vector3.forward;
            _fireControl = new FireCtrl(runnerHost, fire, this)
            {
                bulletWorld = _world,
                targetPos = target,
                runnerId = runnerHost.runtimeId
            };

            _fireControl.completeEvent.AddListener(on_complete);
        }

        private void on_complete()
        {
            // The controller is disposed before listeners run, so a handler may start a new action
            // at once.
            remove_control();
            onComplete.Invoke();
        }

        public void StopAction()
        {
            remove_control();
        }

        private void remove_control()
        {
            // Unsubscribes before Dispose, so disposal cannot call back into on_complete.
            if (_fireControl == null) return;
            if (_fireControl.completeEvent != null)
            {
                _fireControl.completeEvent.RemoveListener(on_complete);
            }

            _fireControl.Dispose();
            _fireControl = null;
        }

        protected void OnDisable()
        {
            Dispose();
        }

        #region hero

        private class FireHero : ModelEntity
        {
            internal FireHero(GameObject obj)
            {
                // Copies the model's yaw, position and name. Speed reads zero and ignores writes,
                // so the entity never moves.
                orientation = obj.transform.eulerAngles.y;
                Attach<SingleRenderer>(new SingleRenderer(obj));
                MoveTo(obj.transform.position);
                name = obj.name;
            }

            public override float speed
            {
                get => 0;
                set { }
            }
        }

        public enum SkillTrigger
        {
            ByCombineMode,
            BySelf,
        }

        public void Play()
        {
            // Only BySelf triggers play here, using host as the model and space as the bullet
            // world.
            if (triggerType != SkillTrigger.BySelf)
                return;
            StartAction(host, space);
        }

        /// <summary>
        /// Fixed defaults: relation Self to every target, no push or hit-fly, no hit mode, and zero
        /// mode times.
        /// </summary>
        private class Aux : IAux_Data, IAux_Relation
        {
            void IAuxiliary.SetEntity(IEntity entity)
            {
            }

            void IAuxiliary.Enter()
            {
            }

            void IAuxiliary.Exit()
            {
            }

            game.ai.entity.Relation IAux_Relation.GetRalationTo(IModelEntity target)
            {
                return Relation.Self;
            }

            void IAux_Data.SetModeTime(ActionMode m, double time)
            {
            }

            double IAux_Data.GetModeTime(ActionMode m)
            {
                return 0;
            }

            bool IAux_Data.active => true;
            bool IAux_Data.canPush => false;
            bool IAux_Data.canHitFly => false;
            HitMode IAux_Data.hitMode => HitMode.None;
            AssistData IAux_Data.assist => null;
            float IAux_Data.dieAwayPossibility => 0;
            int IAux_Data.pathFindLoopAdd => 0;
        }

        private class FireCtrl : FxFireRunner
        {
            internal Transform bulletWorld;
            private PortraitSkill_Dll _ticker;

            public FireCtrl(IModelEntity en, FireFxRoot comp, PortraitSkill_Dll ps) : base(en, comp)
            {
                _ticker = ps;
                // Registers with the main-thread ticker on construction; DisposeSelf removes it
                // again.
                GameTicker.mainThreadTicker.Add(this);
            }

            public override IBullet CreateBullet(BulletEmitBase emit)
            {
                Bullet gen = new Bullet(root, emit);
                gen.world = bulletWorld;
                gen.ticker = _ticker;
                return gen;
            }

            private void DisposeSelf(bool disposing)
            {
                GameTicker.mainThreadTicker.Remove(this);
                // The host entity is disposed only on an explicit dispose, not when disposing is
                // false.
                if(host!=null&&disposing)host.Dispose();
            }

            protected override void DoDispose(bool disposing)
            {
                // Repeated dispose calls return here, so ticker removal and host disposal run at
                // most once.
                if (isDisposed) return;
                DisposeSelf(disposing);
                base.DoDispose(disposing);
            }
        }

        #endregion
    }
}
