/*
 * Holds one NPC's configuration and tracks its action mode. Set(NpcInstance_Dll) copies actions,
 * thinks, buffs, ranges, sight, labels and render angles from an instance. Set(NpcInitData)
 * applies physics and interaction flags, and both overloads write into the attached entity, so
 * SetEntity must run first. Each tick compares the entity's mode with the cached _mode. On a
 * change, on_exit_mode runs for the old mode and on_enter_mode for the new one; these stamp times
 * into _modeTime, toggle the attack animation, set _executing and notify Lua. While _executing is
 * set, update_mode pins the mode to Execute or ExecuteSelected. GetRalationTo derives ally or
 * enemy from NpcType flags and relations.
 */
using System;
using game.lua;
using game.manager;
using game.mono.data;
using game.mono.data.npc;
using game.mono.mono;
using game.mono.range;
using pure.assetdb;
using pure.behavior;
using pure.entity.interfaces;
using pure.physic;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.animation;
using game.ai.personality.task;
using pure.utils.debug;
using UnityEngine;

namespace game.ai.entity
{
    public class Aux_Npc : IAux_Data, IAux_Relation, IAuxInternalTick
    {
        private SightData _sight;
        private NpcFuncData[] _extraDatas;
        private Range_Npc[] _rangeSetting;
        private bool _executing;
        public NpcTask nextTask;
        private NpcInstance_Dll _inst;
        private IModelEntity _entity;

        public EscapeGroup_Dll escapeGroup { get; private set; }

        public NpcType type { get; private set; }

        public bool showBloodFly { get; private set; }
        public MonsterType monsterType
        {
            get
            {
                // None marks a value not yet fetched; if Lua itself returns None, every read asks
                // Lua again.
                if (_monsterType == MonsterType.None)
                {
                    _monsterType = BridgeCallLua.GetMonsterType(_entity);
                }
                return _monsterType;
            }
        }

        public int npcId { get; private set; }
        public Vector3 birthPoint { get; private set; }
        public SightData sight
        {
            get
            {
                var data         = _sight;
                var buffMaxSight = _entity.buffCollection.maxSight;
                // The configured radius is capped by the buff limit, e.g. a radius of 10 with a
                // buff maximum of 6 gives 6.
                data.radius = Math.Min(data.radius, buffMaxSight);
                return data;
            }
        }

        int IAux_Data.pathFindLoopAdd { get { return 0; } }

        public int turnSideFrame { get; set; }

        public AssistData assist { get; private set; }

        public HitMode hitMode { get; private set; }

        public int enterIdleCount { get; private set; }

        public  bool canPush { get; private set; }

        public float dieAwayPossibility { get; private set; }

        public bool canHitFly { get; private set; }
        public double attackEnterTime { get; private set; }
        public void Restore()
        {
            // Reapplies the stored instance and then its init data, so the init values win where
            // both touch the entity.
            Set(_inst).Set(_inst.initData);
        }
        
        public float rebirthDuration { get; private set; }

        public Aux_Npc Set(NpcInstance_Dll inst)
        {
            _inst = inst;

            // A failure is logged with the entity name and then rethrown, so Set stops here.
            try
            {
                _entity.actionCollection.Set(inst.actions);
            }
            catch (Exception)
            {
                Debug.LogError(string.Format("{0} set action tree fail", _entity.name));
                throw;
            }
            
            _entity.actionCollection.Set(inst.actions);
            _entity.thinkCollection.Set(inst.thinks);
            _entity.buffCollection.Set(inst.buffs);
            birthPoint     = inst.transform.position;
            _rangeSetting  = inst.rangeSetting;
            _sight         = inst.sight;
            assist         = inst.assist;
            _extraDatas    = inst.extraDatas;
            type           = inst.npcType;
            rebirthDuration = inst.rebirthDuration;
            escapeGroup    = inst.escapeGroup;

            var nearby = inst.nearbyData;
            // An inactive or missing nearby block leaves the entity's current nearby data
            // unchanged.
            if (nearby != null && nearby.isActive)
            {
                _entity.nearbyData = nearby;
            }

            // 标签
            var aux = _entity.GetAttach<Aux_Labels>() ?? _entity.Attach<Aux_Labels>(new Aux_Labels());
            // Fetches the labels attachment or attaches one; both Set overloads add to it, so
            // labels accumulate over repeated calls.
            aux.AddLabel(inst.extraLabels);
            var datas = inst.extraDatas;
            if (datas != null)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    var data = datas[i];
                    // Null or destroyed entries are skipped by the Unity bool check.
                    if (data) data.AddLabel(_entity);
                }
            }

            //渲染偏移

            var core = _entity.GetAttach<RendererCore>();
            // Render-angle settings apply only when a RendererCore is already attached.
            if (core != null)
            {
                core.angleOffset   = inst.renderAngle.angleOffset;
                core.supportAngle = inst.renderAngle.supportAngle;
                core.mirror        = inst.renderAngle.mirror;
                core.mirrorSector  = inst.renderAngle.mirrorSector;
                core.faceCamera    = inst.renderAngle.faceCamera;
                core.faceCameraOffsetY = inst.renderAngle.faceCameraOffsetY;
            }

            return this;
        }

        public Aux_Npc Set(NpcInitData data)
        {
            hitMode               = data.hitMode;
            dieAwayPossibility    = data.dieAwayPossibility;
            canPush               = data.canPush;
            canHitFly             = data.canHitFly;
            _entity.antiHit.SetBase(data.antiHit);
            _entity.focusable     = data.focusable;
            showBloodFly          = data.showBloodFly;
            _entity.interactive   = data.interactive;
            _entity.shaderCollection.main.occlusion = data.useOcclusion;
            _entity.visible       = data.visible;

            // Builds the flags from three booleans, e.g. gravity and collide with geometry off
            // gives UseGravity | UseCollide.
            var status = (PhysicMode)0;
            if (data.useGravity) status |= PhysicMode.UseGravity;
            if (data.useGeometry) status |= PhysicMode.UseGeometry;
            if (data.useCollide) status |= PhysicMode.UseCollide;
            _entity.physicStatus = (PhysicStatus)status;
            _entity.navLayer      = (short)data.navLayer;
            _entity.mode = data.mode;
            
            return this;
        }

        public Aux_Npc Set(NpcData_Dll data)
        {
            npcId = data.npcId;

            var aux = _entity.GetAttach<Aux_Labels>() ?? _entity.Attach<Aux_Labels>(new Aux_Labels());
            aux.AddLabel(data.labels);

            return this;
        }

        public Aux_Npc SetBirthPoint(Vector3 v)
        {
            birthPoint = v;
            return this;
        }

        public bool TryGetRange(NpcRangeUsage usage, out Range_Npc range)
        {
            range = null;
            // The first entry whose usage bits overlap the request wins, so the order of
            // rangeSetting matters; this needs Set to have filled _rangeSetting.
            for (int i = 0; i < _rangeSetting.Length; i++)
            {
                if ((_rangeSetting[i].usage & usage) != 0)
                {
                    range = _rangeSetting[i];
                    return true;
                }
            }
            return false;
        }

        public bool InRange(game.physic.IMovable target, NpcRangeUsage usage, bool defaulVal = false)
        {
            Range_Npc range;
            // With no matching range the caller's default is returned; otherwise the range tests
            // the target's position against this entity's position.
            return !TryGetRange(usage, out range) ? defaulVal : range.InRange(target.position, _entity.position);
        }


        void IAuxiliary.SetEntity(IEntity en)
        {
            _entity        = en as IModelEntity;
            // -1 means the NPC is not in Attack mode.
            attackEnterTime = -1;
        }

        void IAuxiliary.Enter()
        {
        }

        private MonsterType _monsterType = MonsterType.None;
        private ActionMode _mode = ActionMode.Idle;

        public void SetModeTime(ActionMode m, double time)
        {
            // Setting _mode together with the entity mode means update_mode sees no change, so no
            // exit or enter hooks run for this switch.
            _modeTime[(int)m] = time;
            _mode = m;
            _entity.mode = m;

        }

        public double GetModeTime(ActionMode m)
        {
            return _modeTime[(int)m];
        }
        /// <summary>
        /// Indexed by the ActionMode value, so only modes whose value is below 20 can be stored.
        /// </summary>
        private readonly double[] _modeTime = new double[20];

        public T GetExtraData<T>() where T : class
        {
            // Returns the first extra data entry that is a T, or null.
            if (_extraDatas == null) return null;
            for (int i = 0; i < _extraDatas.Length; i++)
            {
                var data = _extraDatas[i] as T;
                if (data != null) return data;
            }
            return null;
        }

        /// <summary>
        /// 模型是否有效
        /// </summary>
        public bool active
        {
            get
            {
                if (_entity == null) return false;
                // Reading active can itself trigger a mode transition, with its hooks and Lua
                // calls.
                update_mode();
                switch (_mode)
                {
                    case ActionMode.IdleSelected:
                    case ActionMode.Dead:
                        return false;
                }

                return true;
            }
        }

        private void on_exit_mode(ActionMode prev, ActionMode next)
        {
            switch (prev)
            {
                case ActionMode.IdleSelected:
                {
                    // Leaving the selected state clears the followed entity's current target if it
                    // still points at this NPC.
                    var data = SceneCenter.followTarget as IModelEntity;
                    if (data != null && data.targets.GetSlot(TargetType.Current) == _entity.id)
                    {
                        data.targets.Set(TargetType.Current, null);
                    }
                    break;
                }
                case ActionMode.Attack:
                {
                    attackEnterTime = -1;
                    // The attack animation reset is skipped when the NPC goes straight to Dead.
                    if (next != ActionMode.Dead)
                    {
                        //取消攻击动画
                        AnimatorSetJob job = new AnimatorSetJob();
                        job.SetInt(_entity, AnimatorType.AttackMode, 0);
                    }
                    break;
                }
                case ActionMode.Dead:
                {
                    // Leaving Dead asks Lua to rebirth the NPC and ends the execute pin.
                    BridgeCallLua.Rebirth(_entity.id);
                    _executing = false;
                    break;
                }
            }
        }

        private void on_enter_mode(ActionMode prev, ActionMode curr)
        {
            double time = _entity.time.time;
            // Every entered mode records its start time, which GetModeTime later returns.
            _modeTime[(int)curr] = time;
            switch (curr)
            {
                case ActionMode.Attack:
                    // 进入攻击动作
                    AnimatorSetJob job = new AnimatorSetJob();
                    job.SetInt(_entity, AnimatorType.AttackMode, 1);
                    attackEnterTime = time;

                    // 获取攻击标签
                    AuxLabel_EnterAttack attack = _entity.GetAttach<AuxLabel_EnterAttack>();
                    if (attack != null)
                    {
                        attack.active = true;
                    }
                    break;

                case ActionMode.Execute:
                {
                    // Turns on the pin that update_mode uses to hold the mode in Execute.
                    _executing      = true;
                    break;
                }
                case ActionMode.ExecuteSelected:
                {
                    _executing = true;
                    break;
                }

                case ActionMode.Dead:
                {
                    // Entering Dead strips the entity's buffs.
                    BuffCollection.Remove(_entity);
                    break;
                }
                case ActionMode.IdleSelected:
                {
                    break;
                }
                case ActionMode.InActivate:
                {
                    break;
                }
                case ActionMode.Idle:
                {
                    enterIdleCount++;
                    break;
                }
                case ActionMode.Plot:
                {
                    break;
                }
                case ActionMode.Locked:
                {
                    break;
                }
            }
            // Runs after _mode has been updated, so visibility reflects the new mode.
            update_nearby_visible();

            if (_entity == null) return;

            BridgeCallLua.ChangeActionMode(_entity.id, prev, curr);
        }

        private void update_mode()
        {
            if (_entity ==null) return;
            var mode = _entity.mode;
            if (_executing)
            {
                switch (mode)
                {
                    case ActionMode.IdleSelected:
                    case ActionMode.Dead:
                        break;

                    default:
                        // While executing, e.g. Attack or Idle becomes Execute and ExecuteSelected
                        // stays; IdleSelected and Dead pass through unchanged.
                        mode = mode == ActionMode.ExecuteSelected ? ActionMode.ExecuteSelected : ActionMode.Execute;
                        break;
                }
                _entity.mode = mode;
            }
            // Only a real change from the cached mode fires the hooks.
            if (_mode == mode) return;

            var prev = _mode;
            // Exit hooks see the old _mode; the new value is stored before the enter hooks run.
            on_exit_mode(prev, mode);
            _mode = mode;
            on_enter_mode(prev, mode);
        }

        void ITicker.Tick(double now)
        {
            // Visibility is refreshed first using the cached mode, then again inside update_mode
            // if the mode changed.
            update_nearby_visible();

            update_mode();
        }

        private void update_nearby_visible()
        {
            var nearby = _entity.nearbyData;
            if (nearby == null)
                return;
            // Visible only while the entity is not disposed and the mode is none of Dead,
            // IdleSelected or InActivate.
            if (!(!_entity.isDisposed && _mode != ActionMode.Dead && _mode != ActionMode.IdleSelected) ||
                _mode == ActionMode.InActivate)
            {
                nearby.visible = false;
            }
            else
            {
                nearby.visible = true;
            }
        }

        void IAuxiliary.Exit()
        {
        }

        public Relation GetRalationTo(IModelEntity target)
        {
            // Inactive or null targets have no relation.
            if (target == null || !target.active) return Relation.None;
            if (target == _entity) return Relation.Self;

            // Traps are tested first, so a type with the Trap flag ignores Follow and Npc rules;
            // traps are hostile to the host and to Npc or Broken NPCs.
            if ((type & NpcType.Trap) != 0)
            {
                if (target.isHost) return Relation.Enemy;
                var npc = target.data as Aux_Npc;
                if (npc != null && (npc.type & (NpcType.Npc | NpcType.Broken)) != 0)
                {
                    return Relation.Enemy;
                }
                return Relation.None;
            }

            if ((type & NpcType.Follow) != 0)
            {
                // The followed entity is always an ally, whatever its relation value.
                if (target.id == _entity.targets.GetSlot(TargetType.Follow))
                {
                    return Relation.Ally;
                }
                var npc = target.data as Aux_Npc;
                if (npc != null && (npc.type & (NpcType.Npc | NpcType.Broken)) != 0)
                {
                    return _entity.relation == target.relation ? Relation.Ally : Relation.Enemy;
                }
                return Relation.None;
            }

            if ((type & (NpcType.Npc | NpcType.Broken)) != 0)
            {
                if (target.isHost)
                {
                    // Toward the host, the NPC's own relation value is returned directly.
                    return _entity.relation;
                }
                var npc = target.data as Aux_Npc;
                if (npc != null)
                {
                    if ((npc.type & NpcType.Broken) != 0)
                    {
                        // A Broken target counts as an enemy before its Npc flag is checked.
                        return Relation.Enemy;
                    }
                    if ((npc.type & NpcType.Npc) != 0)
                    {
                        return _entity.relation == target.relation ? Relation.Ally : Relation.Enemy;
                    }
                }
            }
            return Relation.None;
        }
    }
}
