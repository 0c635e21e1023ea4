/*
 * Detects which model entities are inside an EventArea_Dll and notifies listeners when they enter
 * or leave. Every detectFrame frames while idle, Tick passes do_caculate to ThreadSystem.Run to
 * fill a pooled list with matching entities. Once the status reads Complete, the next Tick diffs
 * that list against the entities last reported inside, fires exit and then enter callbacks,
 * releases the list and returns to Idle. _status is the hand-off between the two sides, and the
 * cache is locked during calculation.
 */
using game.ai.entity;
using game.manager;
using game.mono.mono;
using game.physic;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using System;
using System.Collections.Generic;
using game.mono.data.npc;
using pure.utils.debug;

namespace game.mono.area
{
    [DisallowMultipleComponent]
    public abstract class EventAreaInvoke_Dll : TickableMono
    {
        
        public NpcInstance_Dll[] npcList;
        public NpcInstance_Dll[] excludeList;
        public delegate void InOutCallback(IMovable entity, bool enter);

        /// <summary>
        /// Chooses the candidates: All queries the scene AOI over the area bounds, Host checks only
        /// the follow target, and List checks the entities of npcList.
        /// </summary>
        public enum GroupMode
        {
            All,
            Host,
            List,
        }
        public GroupMode groupMode = GroupMode.All;
        [SerializeField][Range(1,60)]
        public int detectFrame = 5;
        /// <summary>
        /// Counts entities reported inside as of the last diff, not the latest calculation.
        /// </summary>
        public int countInRange => _container.Count;
        [SerializeField]
        private EventArea_Dll _area ;
        public bool detectInView = true;
        public bool detectAirCollider;
        
        
        public bool consideRadius;
        public bool deathIsOk;
        /// <summary>
        /// Frame counter compared with detectFrame; OnEnable starts it at a random value so
        /// instances spread their detection over different frames.
        /// </summary>
        private int _frame = 0;
        
        private InOutCallback _events;
        private List<IMovable> _container = new List<IMovable>();

        private string _self;

        /// <summary>
        /// Idle allows a new calculation, Caculating means one is in progress, and Complete means
        /// the result waits for the diff in Tick.
        /// </summary>
        private enum Status
        {
            Idle,
            Caculating,
            Complete,
        }

        private Status _status = Status.Idle;

        private Cache _cache = new Cache();
        
        /// <summary>
        /// Holds the pooled list that one calculation fills; Start takes or clears it, and Clear
        /// returns it to ListPool.
        /// </summary>
        class Cache
        {
            public List<IMovable> inRange;

            public void Start()
            {
                if (inRange != null)
                {
                    inRange.Clear();
                }
                else
                {
                    inRange = ListPool<IMovable>.Get();
                }
            }

            public void Clear()
            {
                if (inRange != null)
                {
                    ListPool<IMovable>.Release(inRange);
                    inRange = null;
                }
            }
        }

        protected override void OnEnable()
        {
            if (!_area)
            {
                _area = GetComponent<EventArea_Dll>();
            }
            // Random start in 0..59: with detectFrame 5 and a start of 7, detection runs on frames
            // 10, 15 and so on.
            _frame = UnityEngine.Random.Range(0, 60);
            _self = this.ToString();
            base.OnEnable();

        }

        public override void Tick(double now)
        {
            if (!isActiveAndEnabled)
                return;
            // While the area is off screen the counter does not advance, and a finished result is
            // not applied until the area is visible again.
            if (detectInView && !_area.InCamera())
            {
                return;
            }
            _frame++;
            
            // The Idle check keeps a new calculation from starting while the last result has not
            // been applied.
            if (_frame % detectFrame == 0 && _status == Status.Idle)
            {                
                _status = Status.Caculating;
                _cache.Start();
                ThreadSystem.Run(this, do_caculate);
            }

            if (_status == Status.Complete)
            {
                invoke_change();
            }
        }
        
        
         private void do_caculate()
        {
            var aoi = SceneCenter.aoi;
            // If the lookup is missing, the status returns to Idle so detection can try again.
            if (aoi == null)
            {
                _status = Status.Idle;
                return;
            }
            try
            {
            lock (_cache)
            {
                lock (aoi)
                {
                    switch (groupMode)
                    {
                        case GroupMode.All:
                            aoi.GetObjectInArea(_area.bounds, _cache.inRange, new aoi_filter(this));
                            break;
                        case GroupMode.List:
                            if (npcList != null)
                            {
                                for (int i = 0; i < npcList.Length; i++)
                                {
                                    // Missing or destroyed list entries are skipped.
                                    var m = npcList[i] ? npcList[i].entity : null;
                                    if (m != null && new aoi_filter(this).Check(m))
                                    {
                                        _cache.inRange.Add(m);
                                    }
                                }
                            }
                            break;
                        case GroupMode.Host:
                            var mm = SceneCenter.followTarget;
                            if (mm != null)
                            {
                                if ( new aoi_filter(this).Check(mm))
                                {
                                    _cache.inRange.Add(mm);
                                }
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // Walks the result backwards so RemoveAt does not shift entries still to be
                    // checked.
                    if (excludeList != null && excludeList.Length > 0)
                    {
                        for (int i = _cache.inRange.Count-1; i >= 0; i--)
                        {
                            for (int j = 0; j < excludeList.Length; j++)
                            {
                                var e = excludeList[j];
                                if (!e)
                                {
                                    // Null exclude entries are logged and skipped rather than
                                    // stopping the pass.
                                    GlobalLogger.Error(string.Format("{0} exclude at {1} is nil",_self,j), e);
                                    continue;
                                }
                                if (_cache.inRange[i] == excludeList[j].entity)
                                {
                                    _cache.inRange.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }

                    _status = Status.Complete;
                }
            }
            }
            catch
            {
                // Returns to Idle before rethrowing, so a failed pass does not leave detection
                // stuck in Caculating.
                _status = Status.Idle;
                throw;
            }
        }

        private void invoke_change()
        {
            using (RecycleListVO<IMovable> listVO = new RecycleListVO<IMovable>())
            using (RecycleListVO<IMovable> outVO = new RecycleListVO<IMovable>())
            {
                var inRange = _cache.inRange;
                var inList = listVO.list;
                var outList = outVO.list;
                try
                {
                    //remove moved  event
                    for (int i = _container.Count - 1; i >= 0; i--)
                    {
                        // inList collects entities no longer in range; they are removed from
                        // _container and later reported with enter false.
                        if (!inRange.Contains(_container[i]))
                        {
                            inList.Add(_container[i]);
                            _container.RemoveAt(i);
                        }
                    }

                    // outList collects entities newly in range; they are appended to _container
                    // and later reported with enter true.
                    for (int i = 0; i < inRange.Count; i++)
                    {
                        if (!_container.Contains(inRange[i]))
                        {
                            outList.Add(inRange[i]);
                            _container.Add(inRange[i]);
                        }
                    }
                
                    // Exits are reported before entries.
                    for (int i = 0; i < inList.Count; i++)
                    {
                        _events?.Invoke(inList[i], false);
                    }

                    for (int i = 0; i < outList.Count; i++)
                    {
                        _events?.Invoke(outList[i], true);
                    }
                }
                finally
                {
                    // Runs even if a listener throws, so the pooled list goes back and detection
                    // can resume.
                    _cache.Clear();
                    _status = Status.Idle;
                }
            }
        }

        /// <summary>
        /// Removing first means registering the same callback twice still leaves a single
        /// subscription.
        /// </summary>
        public void AddListener(InOutCallback call)
        {
            _events -= call;
            _events += call;
        }

        public void RemoveListener(InOutCallback call)
        {
            _events -= call;
        }

        /// <summary>
        /// Filter applied to every candidate in each group mode.
        /// </summary>
        struct aoi_filter : IAOIPredicator<IMovable>
        {
            private EventAreaInvoke_Dll _invoker;
            
            internal aoi_filter(EventAreaInvoke_Dll rt)
            {
                _invoker = rt;
            }
            
            public bool Check(IMovable m)
            {
                if (! _invoker._area)
                {
                    return false;
                }
                var mm = m as IModelEntity;
                if (mm == null ) return false;
                // Inactive entities pass only when deathIsOk is set and the entity is in Dead
                // mode.
                if (!mm.active)
                {
                    if(mm.mode != game.mono.data.ActionMode.Dead || !_invoker.deathIsOk)
                    {
                        return false;
                    }
                }
                if (range_detect(m.position,m.radius))
                {
                    return true;
                }
                // With detectAirCollider, an entity whose own position misses may still count if
                // any of its physic cylinders is in range.
                if (_invoker.detectAirCollider)
                {
                    var cs = mm.physic?.cylinders;
                    if (cs != null)
                    {
                        for (int i = 0, l = cs.Count; i < l; i++)
                        {
                            if (range_detect(cs[i].position, cs[i].radius))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }

            private bool range_detect(Vector3 p, float radius)
            {
                // consideRadius switches to the radius-aware test, so a body overlapping the edge
                // counts.
                return _invoker.consideRadius  ? _invoker._area.InRange(p, radius) : _invoker._area.InRange(p);
            }
        }

        protected override void OnDisable()
        {
            _status = Status.Idle;
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            _events = null;
            base.OnDestroy();
        }
    }
}
