/*
 * Drives one fire-fx behavior tree for a host entity and acts as the IFireFxControl that the
 * tree's nodes call back into. Each Tick fills the shared FireFxInput with the time, the potential
 * targets and this controller, then updates the tree from runRoot as root. Success or Failure
 * resets the animation speed, raises completeEvent and sets Done. The controller side keeps a
 * time-scale stack combined with a preset taken from the AttackVO, records per-target hits and
 * bounces, and builds bullets. The expected order is construct, SetVO, Enter, Tick until Done,
 * then Dispose, because Exit throws.
 */
using System;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.firefx.action;
using game.ai.firefx.bullet.emit;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using game.ai.machine.vo;
using game.manager;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.events.simple;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.runner
{
    /// <summary>
    /// 单个FireFx执行者
    /// </summary>
    public class FxFireRunner: IFireFxControl
    {
        public class FxFireEvent: SimpleEvent { }
        /// <summary>
        /// A stack of scales that tree actions push and pop through IFireFxControl.
        /// </summary>
        readonly TimeScaleList _timeScaleData = new TimeScaleList();
        public int instanceId { get; private set; }
        public bool bulletUnlocked { get; set; }
        public double startTime { get; set; }
        public int runnerId { get; set; }
        public string sourceKey { get { return root != null ? root.treeSourceKey : String.Empty; } }
        public int sourceId { get { return root != null ? root.treeSourceId : -1; } }
        public long skill { get; private set; }
        public IAttackSource fxSource { get; private set; }
        public AttackVO vo { get; private set; }
        public int fxIndex { get; private set; }
        /// <summary>
        /// Starts as a shared empty buffer, so the input never receives null targets.
        /// </summary>
        public IModelEntity[] potentialTargets { get; set; } = ZeroBuffer<IModelEntity>.Buffer;
        public float fireRangeMul { get; private set; }
        public FxFireEvent completeEvent { get; private set; }
        public IFireFxControl controller { get { return this; } }
        public TimeScale presetTimeScale { get; private set; }
        public int maxTargets { get; }
        /// <summary>
        /// Keyed by entity id. Enter seeds it with the preset target and a count of 1.
        /// </summary>
        public IDictionary<long, int> bulletBounceTargets { get; } = new Dictionary<long, int>();
        public IDictionary<long, int> targetHit { get; } = new Dictionary<long, int>();
        public int totalHitQty { get; set; }
        /// <summary>
        /// Recomputed on each read from targetHit. For example, entries {A:2, B:1} give 3.
        /// </summary>
        public int totalHitCount { get {
            var ret = 0;
            foreach (var kv in targetHit)
            {
                ret += kv.Value;
            }
            return ret;
        } }
        public bool breakale { get; set; }
        private FireFxInput _input = new FireFxInput();
        private FireFxOutput _output = new FireFxOutput();
        public IModelEntity host { get; }
        public IModelEntity presetTarget { get; set; }
        public Vector3 targetPos { get; set; }
        public bool Done { get; private set; }
        protected FireFxRoot root { get; }
        protected BehaviorTree<FireFxInput, FireFxOutput> runRoot { get; }
        public bool isDisposed { get; private set; }
        /// <summary>
        /// Runs the whole root as the tree.
        /// </summary>
        public FxFireRunner(IModelEntity hero, FireFxRoot comp): this(hero, comp, comp) { }

        public FxFireRunner(IModelEntity hero, FireFxRoot comp, BehaviorTree<FireFxInput, FireFxOutput> runNode)
        {
            runRoot = runNode;
            // A null root or host throws, so root and host are never null afterwards.
            this.root = comp ?? throw new Exception("no comp");
            this.host = hero ?? throw new Exception("no host");
            this.completeEvent = new FxFireEvent();
            this.presetTimeScale = new TimeScale(1, 1);
            this.maxTargets = 1;
            Done = false;
            runnerId = hero.runtimeId;
            // Copies the root's source file into treeSourceKey, which is what sourceKey reports.
            this.root.treeSourceKey = root.sourceFile;
            _input.root = comp;
            _input.workData = comp.GetWorkData();
        }

        /// <summary>
        /// Multiplies the preset scale by the list's scale at this time and at the host's frame.
        /// </summary>
        public TimeScale GetTimeScale(double now)
        {
            var frame = host.time.frame;
            return presetTimeScale * _timeScaleData.GetScale(now, frame);
        }

        void IFireFxControl.AddTimeScale(TimeScaleData item)
        {
            _timeScaleData.Add(item);
        }

        void IFireFxControl.PopTimeScale()
        {
            _timeScaleData.Pop();
        }

        public IFireFxControl SetVO(AttackVO value, int idx)
        {
            vo = value;
            fxIndex = idx;
            fireRangeMul = vo.fireRangeMul;
            skill = vo.skillId;
            presetTarget = vo.target;
            fxSource = vo.source;
            // The preset is the unit scale multiplied by the attack's animSpeed.
            presetTimeScale = TimeScale.one * value.animSpeed;
            return this;
        }

        public void Enter()
        {
            if (presetTarget != null)
            {
                bulletBounceTargets.Add(presetTarget.id, 1);
            }

            instanceId = GetHashCode();
        }

        /// <summary>
        /// The last speed sent to the animator. Starting at 1 means no job is sent until the scale
        /// moves away from 1.
        /// </summary>
        float _animSpeed = 1;

        public virtual void Tick(double now)
        {
            _input.now = now;
            _input.potentialTargets = potentialTargets;
            // Cleared every tick, so newTargets only holds targets added during this update.
            if (_input.newTargets.Count > 0)
            {
                _input.newTargets.Clear();
            }

            _input.ctrl = this;
            update_animspeed(now);
            var status = BehaviorTree_Root<FireFxInput, FireFxOutput>.UpdateAsRoot(runRoot, _input, _output);
            // completeEvent runs before Done is set, so its listeners still see Done as false.
            if (status == BehaviorStatus.Success || status == BehaviorStatus.Failure)
            {
                clear_animation_speed();
                completeEvent.Invoke();
                Done = true;
            }
        }

        [Obsolete]
        public void Exit()
        {
            throw new Exception("please use dispose instead");
        }

        public void Pause()
        {
            if (root != null) root.Pause(_input, _output);
        }

        public void Resume()
        {
            if(root != null) root.Resume(_input, _output);
        }

        public virtual IBullet CreateBullet(BulletEmitBase emitter)
        {
            // Bullets get the nav scene's transform only when the scene is dynamic. Otherwise
            // their world is null.
            var transform = host.navScene != null && host.navScene.@dynamic ? host.navScene.transform : null;
            return new Bullet(root, emitter)
            {
                ticker = EntityManager.ticker,
                world = transform
            };
        }

        void update_animspeed(double now)
        {
            var scale = GetTimeScale(now);
            var curScale = scale.GetScale(_input.timeScaleType);
            // Changes of 0.0001 or less are ignored, so a move from 1 to 1.00005 sends nothing.
            if (Math.Abs(curScale - _animSpeed) > 0.0001f)
            {
                _animSpeed = curScale;
                new game.ai.entity.AnimatorSpeedJob().Call(host, curScale);
            }
        }

        /// <summary>
        /// Resets the animator to 1 only when this runner changed it, then drops every pushed time
        /// scale.
        /// </summary>
        void clear_animation_speed()
        {
            if (host != null && Math.Abs(1 - _animSpeed) > 0.0001f)
            {
                new game.ai.entity.AnimatorSpeedJob().Call(host, 1);
            }
            _timeScaleData.Clear();
        }

        /// <summary>
        /// Runs only once. The disposing path stops the tree, drops completeEvent listeners and
        /// resets the animation speed. Both paths dispose and release the input and output.
        /// </summary>
        protected virtual void DoDispose(bool disposing)
        {
            if (isDisposed) return;
            isDisposed = true;
            
            if (disposing)
            {
                if (root != null && _input != null && _output != null)
                {
                    root.Stop(_input, _output);
                }
                
                if (completeEvent != null)
                {
                    completeEvent.RemoveAllListeners();
                    completeEvent = null;
                }
              
                clear_animation_speed();
            }
            if (_input != null) _input.Dispose();
            if (_output != null) _output.Dispose();
            _output = null;
            _input = null;
            presetTimeScale = TimeScale.one;
        }

        public void Dispose()
        {
            DoDispose(true);
            GC.SuppressFinalize(this);
        }

        ~FxFireRunner()
        {
            DoDispose(false);
        }
    }
}
