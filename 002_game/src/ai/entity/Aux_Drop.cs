/*
 * Drives a dropped item entity once it lands. On Enter it sets the entity's physics, interactivity
 * and navigation layer. On each tick it plays the pick effect, expires the drop, or tries an
 * automatic pick for the scene's follow target. A pick is reported to Lua through
 * BridgeCallLua.PickDrop: at once when the drop data has no effect, or when the effect runner
 * finishes, after which the entity is marked for disposal, as it is on expiry. Picks and auto-pick
 * attempts must be more than one unit of the entity's clock apart, and the same check drives the
 * active flag.
 */
using game.ai.firefx.core;
using game.ai.runner;
using game.lua;
using game.manager;
using game.mono.data;
using game.physic;
using game.ui;
using pure.entity.interfaces;
using pure.physic;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.mathTools;

namespace game.ai.entity
{
    public class Aux_Drop : IAux_Data, IAux_Relation, IAuxiliary, IAuxInternalTick, ITicker
    {
        private game.mono.data.DropData_Dll _data;
        private FxFireRunner _runner;
        private readonly double _enterTime;
        /// <summary>
        /// Starts negative; get_auto_pick_range sets it to 0 on first use.
        /// </summary>
        float _rangeAdd = -1;
        /// <summary>
        /// Distance the picker has moved since the first auto-pick check, summed step by step.
        /// </summary>
        private float _passed;
        private UnityEngine.Vector3 _hostPosition;
        private bool _position_pick = false;
        private readonly double _duetime;
        private long _pickerId;
        /// <summary>
        /// Entity-clock time of the last pick. It starts at 0, so the first pick waits until that
        /// clock passes 1.
        /// </summary>
        private double _pickTime;

        public IModelEntity entity { get; private set; }

        public long dropperId { get; }
        public long dropId { get; }

        public Aux_Drop(game.mono.data.DropData_Dll data, IDropData source)
        {
            _data = data;
            dropId = source.id;
            dropperId = source.dropper;

            _enterTime = source.begtime;
            _duetime = source.duetime;
            _source = source;
        }

        public void SetEntity(IEntity en)
        {
            this.entity = (IModelEntity) en;
        }

        void IAuxiliary.Enter()
        {
            var ps = this.entity.physicStatus;
            ps.useGravity = _data.useGravity;
            ps.useCollide = _data.useCollide;
            this.entity.physicStatus = ps;
            // Auto-pick drops are not interactive, and only interactive ones get nearby data.
            this.entity.interactive = !_data.autoPick;
            if (this.entity.interactive)
            {
                this.entity.nearbyData = _data.nearbyData;
            }
            var host = EntityManager.Find<IModelEntity>(dropperId);
            // Takes the dropper's navigation layer, or 0 when the dropper can no longer be found.
            this.entity.navLayer = (host != null) ? host.navLayer : (short) 0;
        }

        void ITicker.Tick(double now)
        {
            // Once a pick effect is running, expiry and auto-pick are no longer checked.
            if (_runner != null)
            {
                _runner.Tick(now);
                if (_runner.Done)
                {
                    BridgeCallLua.PickDrop(_pickerId, this.entity.id);
                    this.entity.MarkWillDispose();
                }
            }
            else if (disposable(now))
            {
                this.entity.MarkWillDispose();
            }
            else if (ok_with_pick_interval() && _data.autoPick)
            {
                try_autopick(now);
            }
        }

        private bool ok_with_pick_interval()
        {
            return this.entity.time.time - _pickTime > 1;
        }

        private void try_autopick(double now)
        {
            // Only the scene's follow target can auto-pick, and only when the source allows its
            // id.
            if (!(SceneCenter.followTarget is IModelEntity who))
                return;

            if (!CanPick(who))
                return;

            // The first check only records the picker's position, and the distance starts at 0.
            if (!_position_pick)
            {
                _hostPosition = who.position;
                _passed = 0;
                _position_pick = true;
            }

            // This is distance walked, not displacement: moving 2 units away and 2 back adds 4.
            _passed += (who.position - _hostPosition).magnitude;
            _hostPosition = who.position;

            // Both thresholds must be met: the picker has walked far enough, and enough time has
            // passed since the drop's begin time.
            if (_passed < _data.autoDistanceThreshold)
                return;


            if (now - _enterTime < _data.autoTimeThreshold)
                return;

            var range = get_auto_pick_range();

            // Compared squared to avoid a square root: with range 3, d2 must be below 9.
            float d2 = (who.position - this.entity.position).ToVec2().sqrMagnitude;
            if (d2 < range.Sqr())
            {
                Pick(who);
            }
        }

        private float get_auto_pick_range()
        {
            // A rangeProperty of -1 uses detectRange as is. Otherwise it is scaled by 1 plus
            // _rangeAdd, which this code leaves at 0, so a detectRange of 3 still gives 3.
            var range = _data.detectRange;
            var typeProperty = _data.rangeProperty;
            if (typeProperty == -1)
                return range;

            if (_rangeAdd < 0)
            {
                _rangeAdd = 0;
            }

            return range * (1.0f + _rangeAdd);
        }

        public void Pick(IModelEntity bywhom)
        {
            // Shares the one-unit spacing with auto-pick, so a second call right after a pick does
            // nothing.
            if (!ok_with_pick_interval())
                return;

            _pickTime = this.entity.time.time;
            _pickerId = bywhom.id;

            // Without an effect, Lua is told at once and this auxiliary does not dispose of the
            // entity itself. With an effect, the runner aims at the picker and Tick reports the
            // pick when the runner is done.
            var fx = _data.GetFx();
            if (fx == null)
            {
                BridgeCallLua.PickDrop(_pickerId, this.entity.id);
            }
            else
            {
                this.entity.targets.Set(TargetType.Current, bywhom);
                _runner = new FxFireRunner(this.entity, fx)
                {
                    presetTarget = bywhom,
                    targetPos = bywhom.position
                };
                _runner.Enter();
            }
        }

        private bool owner_lost()
        {
            return false;
        }

        private bool disposable(double now)
        {
            // Past the source's due time, the drop expires whether or not it auto-picks.
            if (now > _duetime)
                return true;

            if (owner_lost())
            {
                return _data.autoPick;
            }

            return false;
        }

        private IDropData _source;

        public bool CanPick(IModelEntity bywhom)
        {
            return _source.canPick(bywhom.id);
        }

        void IAuxiliary.Exit()
        {
            MapManager.Remove(this.entity);

            // Clears the effect prefab that DropCreator may have put on this object's bone
            // component.
            if (_data)
            {
                var bone = _data.GetComponent<FbxBone_Dll>();
                if (bone)
                    bone.prefab = null;
            }

            if (_runner != null)
            {
                _runner.Dispose();
                _runner = null;
            }
        }

        /// <summary>
        /// Drops stand in no relation to any entity, cannot be pushed or hit-flown, and report no
        /// mode times or path data.
        /// </summary>
        Relation IAux_Relation.GetRalationTo(IModelEntity target)
        {
            return Relation.None;
        }

        void IAux_Data.SetModeTime(ActionMode m, double time)
        {
        }

        double IAux_Data.GetModeTime(ActionMode m)
        {
            return 0;
        }

        /// <summary>
        /// Inactive for one unit after each pick.
        /// </summary>
        bool IAux_Data.active
        {
            get { return ok_with_pick_interval(); }
        }

        bool IAux_Data.canPush
        {
            get { return false; }
        }

        bool IAux_Data.canHitFly
        {
            get { return false; }
        }

        HitMode IAux_Data.hitMode
        {
            get { return HitMode.Hit; }
        }

        AssistData IAux_Data.assist
        {
            get { return null; }
        }

        public int pathFindLoopAdd
        {
            get { return 0; }
        }

        float IAux_Data.dieAwayPossibility
        {
            get { return 0; }
        }
    }
}
