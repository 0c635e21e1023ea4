/*
 * Holds the state a fire-effect behavior tree reads while it runs: the controller, current and
 * potential targets, hit counters, time and the ids already hit. SearchTarget fills a list from
 * sight queries and filters it with IsValid; CheckDodge and CheckHitProof then prune it.
 * AddToTargets records unseen ids into targets and newTargets, and AppendTarget bumps the
 * controller's per-target hit count. Time queries go through the controller's time scale, and
 * Dispose returns the work data to root.
 */
namespace game.ai.firefx.input
{
    using System;
    using System.Collections.Generic;
    using game.ai.entity;
    using game.ai.firefx.core;
    using game.ai.firefx.interfaces;
    using game.ai.machine.vo;
    using game.lua;
    using game.mono.data;
    using game.mono.range;
    using game.physic;
    using pure.behavior;
    using pure.database.structure.tree;
    using pure.lua;
    using pure.stateMachine.interfaces;
    using pure.utils.memory;
    using pure.utils.timeScale;
    using UnityEngine;

    public class FireFxInput : IBehaviorInput, IDisposable
    {
        /// <summary>
        /// Elapsed times at or below this count as zero. For example, a key hold shorter than this
        /// is not recorded.
        /// </summary>
        public const float EPSILON = 0.0001f;

        public FireFxRoot root;
        public game.ai.entity.IModelEntity[] potentialTargets;
        public int maxTargets;
        public TimeScaleType timeScaleType;
        public IModelEntity currentTarget;
        public float bulletLife;
        public int hitCount;
        public int hitIndex;

        public IFireFxControl ctrl;
        /// <summary>
        /// A negative value means not fetched yet. prevFireTime loads it on first read, and Dispose
        /// sets it back to -1.
        /// </summary>
        private double _prevFireTime = -1;
        /// <summary>
        /// Zero or below means AddToTargets applies no cap.
        /// </summary>
        public int maxHit = -1;
        
        /// <summary>
        /// Ids already taken as targets by this input. AddToTargets skips any id found here, so an
        /// entity is added only once per input.
        /// </summary>
        public readonly HashSet<long> targets = new HashSet<long>();
        /// <summary>
        /// Only grows in this class. Its Count goes to the fight table as newTargets.
        /// </summary>
        public readonly List<IModelEntity> newTargets = new List<IModelEntity>();
        public KeyHold keyholds = new KeyHold();

        public BtWorkData workData {get;set;}

        public ProcessMode mode {get{return ProcessMode.Normal;}}

        public double now {get;set;}

        public double prevFireTime
        {
            get
            {
                // If the fetched value is itself negative, it is fetched again on every read.
                if (_prevFireTime < 0)
                {
                    _prevFireTime = BridgeSkillUtils.GetPrevFireTime(host.id, fxSource);
                }
                return _prevFireTime;
            }
        }

        public IModelEntity presetTarget
        {
            // These properties tolerate a null ctrl, but host below dereferences ctrl directly and
            // needs it set.
            get{return ctrl?.presetTarget;}
        }

        public IAttackSource fxSource
        {
            get { return ctrl?.fxSource; }
        }

        public int totalHitCount
        {
            get{return ctrl != null ? ctrl.totalHitCount : 0;}
        }

        public int fxIndex
        {
            get{return ctrl != null ? ctrl.fxIndex : 0;}
        }

        /// <summary>
        /// False when there is no controller or no attack VO.
        /// </summary>
        public bool bulletEliminator
        {
            get
            {
                if (ctrl == null) return false;
                AttackVO vo = ctrl.vo;
                return vo != null && vo.bulletEliminator;
            }
        }

        public IModelEntity host
        {
            get{return ctrl.host;}
        }

        #region Methods

        /// <summary>
        /// Copies scalars and references, but builds a fresh targets set holding the same ids.
        /// potentialTargets is shared and keyholds goes through KeyHold.Copy. newTargets, workData
        /// and timeScaleType are not copied, so a clone starts with an empty newTargets.
        /// </summary>
        protected void CopyTo(FireFxInput dst)
        {
            dst.root = this.root;
            dst.ctrl = this.ctrl;
            dst.now = this.now;
            dst.currentTarget = this.currentTarget;
            dst._prevFireTime = this._prevFireTime;
            dst.maxTargets = this.maxTargets;
            foreach (long v in this.targets)
            {
                dst.targets.Add(v);
            }
            dst.keyholds.Copy(this.keyholds);
            dst.potentialTargets = this.potentialTargets;
            dst.hitCount = this.hitCount;
            dst.hitIndex = hitIndex;
            dst.maxHit = maxHit;
            dst.bulletLife = bulletLife;
        }

        public virtual FireFxInput Clone()
        {
            var copy = new FireFxInput();
            CopyTo(copy);
            return copy;
        }

        public virtual void AddTimeScale(TimeScaleData val)
        {
            ctrl.AddTimeScale(val);
        }

        public virtual void PopTimeScale()
        {
            ctrl.PopTimeScale();
        }

        public virtual TimeScale GetTimeScale()
        {
            return ctrl.GetTimeScale(now);
        }

        /// <summary>
        /// Rejects inactive or invisible targets, targets in Back or Plot mode, and targets in
        /// Execute mode unless isExecute is true. It then requires the host's relation to the
        /// target to overlap relation. For example, an active, visible entity passes only when
        /// relation contains the flag the host reports for it.
        /// </summary>
        public static bool IsValid(IModelEntity t, IModelEntity host, Relation relation, bool isExecute)
        {
            if (!t.active) return false;
            if (!t.visible) return false;
            if (t.mode == ActionMode.Back) return false;
            if (t.mode == ActionMode.Plot) return false;
            if (t.mode == ActionMode.Execute && !isExecute) return false;

            Relation rel = host.GetRelationTo(t);
            if ((rel & relation) == 0) return false;
            return true;
        }

        public void CheckDodge(List<IModelEntity> con, Relation relation)
        {
            if ((relation & Relation.Enemy) ==  0) return; //没敌人关系
            // Walks backwards so RemoveAt never shifts an entry not yet visited. Every target the
            // bridge reports as dodging is dropped.
            for (int i = con.Count - 1; i >= 0; i--)
            {
                var t = con[i];
                if (BridgeSkillUtils.CheckDodge(host.id, t.id))
                {
                    con.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// One HitContext is reused for every entity, with current and removed reset per entry. Any
        /// OnSearch handler that sets removed takes that entity out of list.
        /// </summary>
        public void CheckHitProof(IList<IModelEntity> list, Relation relation, HitSearchArea area)
        {
            int size = list.Count;
            if (size == 0) return;
            HitContext _HitContext = new HitContext()
            {
                relation = relation,
                input = this,
                attacker = this.host,
                searchArea = area,
            };
            // --size visits indices size-1 down to 0, backwards for the same reason as in
            // CheckDodge.
            while(--size >= 0)
            {
                IModelEntity target = list[size];
                _HitContext.current = target;
                _HitContext.removed = false;
                target.hitProofCollection.OnHit(HitPhase.OnSearch, ref _HitContext);
                if (_HitContext.removed)
                {
                    list.RemoveAt(size);
                }
            }
        }

        /// <summary>
        /// Appends to "to" rather than clearing it. First comes a general sight query, then, if
        /// potentialTargets is set, a query over those entities. A backward pass then drops every
        /// entry that fails IsValid.
        /// </summary>
        public void SearchTarget(Vector3 center, float orient, SightData sight, Relation r, bool isExecute, IList<IModelEntity> to)
        {
            sight.GetInsight(center, orient, 10f, to, SightWork.Hit);
            if (potentialTargets != null)
            {
                sight.GetInsight(center, orient, potentialTargets, to, SightWork.Hit);
            }
            int index = to.Count;
            while (--index >= 0)
            {
                IModelEntity t = to[index];
                if (!FireFxInput.IsValid(t, host, r, isExecute))
                {
                    to.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Returns how many entities were newly added, stopping once that count reaches maxHit.
        /// With maxHit 2 and src [A, B, C] where A is already in targets, B and C are added and 2
        /// is returned.
        /// </summary>
        public int AddToTargets(IList<IModelEntity> src)
        {
            int total = 0;
            int maxHit = this.maxHit <= 0 ? int.MaxValue : this.maxHit;
            
            foreach(IModelEntity m in src)
            {
                if (targets.Contains(m.id)) continue;
                targets.Add(m.id);
                newTargets.Add(m);
                if (++total >= maxHit) break;
            }
            return total;
        }

        /// <summary>
        /// Counts every hit, repeats included, in ctrl.targetHit: 1 on the first append, then +1
        /// each time. Subclasses add their own tally in OnTargetAdd.
        /// </summary>
        public virtual void AppendTarget(IModelEntity m)
        {
            long id = m.id;
            int hitCount;
            if (ctrl.targetHit.TryGetValue(id, out hitCount))
            {
                ctrl.targetHit[id] = ++hitCount;
            }
            else
            {
                ctrl.targetHit.Add(id, 1);
            }
            OnTargetAdd(m);
        }

        protected virtual void OnTargetAdd(IModelEntity en)
        {

        }

        /// <summary>
        /// CalcTime updates prevtime and pass by reference from now under scaleType. The result is
        /// true only once pass strictly exceeds time.
        /// </summary>
        public bool TimeUp(TimeScaleType scaleType, float time, ref double prevtime, ref double pass)
        {
            GetTimeScale().CalcTime(now, scaleType, ref prevtime, ref pass);
            return pass > time;
        }

        public void DestroyBullet(SightData sight)
        {
            // Does nothing unless the attack VO enables bullet elimination.
            if (!bulletEliminator) return;
            DestroyBullet(host, host.position, host.orientation, sight);
        }

        /// <summary>
        /// Marks for disposal each flying bullet in sight whose controller's host is an enemy of
        /// host. Bullets with no controller or no host are left alone. The list comes from a
        /// RecycleListVO scoped by using.
        /// </summary>
        public static void DestroyBullet(IModelEntity host, Vector3 pos, float orient, SightData sight)
        {
            using(RecycleListVO<IBullet> _BulletList_r = new RecycleListVO<IBullet>())
            {
                var _BulletList = _BulletList_r.list;
                sight.GetInsight(pos, orient, _BulletList, SightWork.CanSee);
                int _Index = _BulletList.Count - 1;
                while(_Index >= 0)
                {
                    IBullet _Bullet = _BulletList[_Index];
                    if (_Bullet.isFlyBullet)
                    {
                        IFireFxControl _FireFxControl = _Bullet.controller;
                        IModelEntity _HostOfBullet = _FireFxControl != null ? _FireFxControl.host : null;
                        if (_HostOfBullet != null && (host.GetRelationTo(_HostOfBullet) & Relation.Enemy) != 0)
                        {
                            _Bullet.MarkWillDispose();
                        }
                    }
                    --_Index;
                }
            }
        }

        /// <summary>
        /// Releases keyholds, and returns workData to root only when both are set. It then clears
        /// root and the cached fire time. A second call finds nothing to release.
        /// </summary>
        public void Dispose()
        {
            if (keyholds != null)
            {
                keyholds.Dispose();
                keyholds = null;
            }
            if (workData != null && root != null)
            {
                root.BackWorkData(workData);
                workData = null;
            }
            root = null;
            _prevFireTime = -1;
        }

        #endregion
    }
}
