/*
 * Holds host-player state: the current action mode and the time each mode was entered, an attack
 * flag that drives the animator's attack mode, and the focus target reported to Lua. Each Tick
 * first syncs the mode from the entity, then reports a changed focus slot, then clears the attack
 * mode once 10 time units have passed since the last EnterAttacking. SetEntity attaches a
 * skill-locate auxiliary and sets the anti-hit base. Enter reads follow settings from the scene
 * root and falls back to defaults when that component is absent.
 */
using game.ai.entity;
using game.lua;
using game.manager;
using game.mono;
using game.mono.data;
using game.mono.manager;
using game.mono.mono;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.animation;

namespace game.ai.auxliliary
{
    public class Aux_Host : DataAuxilary, IAux_Data, IAux_Relation, IAuxInternalTick
    {
        private IModelEntity _entity;
        private const   int  ANIT_HIT = 4;
        private bool _isAttacking;
        private TargetCollection.Slot focus;
        public bool canPush {get { return true; }}
        public bool canHitFly {get { return true; }}
        public HitMode hitMode {get { return HitMode.Hit; }}
        public float dieAwayPossibility {get { return 0; }}
        public AssistData assist { get; private set; }
        public int pathFindLoopAdd { get; private set; }
        public bool executed { get; private set; }
        public double enterAttackTime { get; private set; }
        /// <summary>
        /// The animator is set only on the switch into attacking, but the time is refreshed on
        /// every call, so repeated calls extend the attack mode.
        /// </summary>
        public void EnterAttacking()
        {
            if (!_isAttacking)
            {
                _isAttacking = true;
                new AnimatorSetJob().SetInt(_entity, AnimatorType.AttackMode, 1);
            }
            enterAttackTime = _entity.time.time;
        }
        
        public override void SetEntity(IEntity en)
        {
            _entity = (IModelEntity) en;
            _entity.Attach(new Aux_SkillLocate());
            _entity.antiHit.SetBase(ANIT_HIT);
        }

        public override void Enter()
        {
            var s = SceneCenter.root.GetComponent<PlaceAutoModeSetting_Dll>();
            assist = s ? s.followData : AssistData.defaultV;
            pathFindLoopAdd = s ? s.playerPathFindLoopAdd:0;
        }

        void ITicker.Tick(double now)
        {
            update_mode();
            update_focus();
            if (!_isAttacking)return;
            // Attack mode lasts 10 time units after the last EnterAttacking call, e.g. entered at
            // 100, it switches off on the first tick after 110.
            if (now - enterAttackTime <=10) return;
            _isAttacking = false;
            new AnimatorSetJob().SetInt(_entity, AnimatorType.AttackMode, 0);
        }

        private void update_focus()
        {
            var f = _entity.targets.GetSlot(TargetType.HostFocus);
            // Only a changed focus slot notifies Lua; an empty slot is sent as id -1 and type 0.
            if (f.id==focus)return;
            focus = f;
            var focusEntity = f.entity;
            long id = focusEntity != null ? focusEntity.id : -1L;
            int type = focusEntity != null ? (int) focusEntity.entityType : 0;
            BridgeCallLua.SetFocus(id, type);
        }

        private void update_mode()
        {
            var mode = _entity.mode;
            if (mode == _mode) return;
            on_exit_mode(_mode);
            _mode = mode;
            on_enter_mode(_mode);
        }

        /// <summary>
        /// A null or inactive target has no relation. For NPC data, the Broken flag makes the
        /// target an enemy even when it also has the Npc flag, because that check comes first. An
        /// Npc-flagged target uses its own relation, and other NPC data gets None. Non-NPC targets
        /// use their own relation, except the host itself, which is Self.
        /// </summary>
        public Relation GetRalationTo(IModelEntity target)
        {
            if (target == null || !target.active) return Relation.None;
            var npc = target.data as Aux_Npc;
            if (npc!=null)
            {
                if ((npc.type & NpcType.Broken) != 0)
                {
                    return Relation.Enemy;
                }
                return (npc.type & NpcType.Npc) != 0 ? target.relation : Relation.None;
            }
            return target == _entity ? Relation.Self : target.relation;
        }

        /// <summary>
        /// Sets _mode together with the entity's mode, so the next update_mode sees no change and
        /// on_enter_mode does not overwrite the given time.
        /// </summary>
        public void SetModeTime(ActionMode m, double time)
        {
            _modeTime[(int) m] = time;
            _mode = m;
            _entity.mode = m;
        }

        public double GetModeTime(ActionMode m)
        {
            return _modeTime[(int) m];
        }

        /// <summary>
        /// Records the entry time. Dying clears HostFocus, which update_focus reports to Lua on a
        /// later tick. Execute sets executed, and nothing in this class clears it.
        /// </summary>
        private void on_enter_mode(ActionMode val)
        {
            _modeTime[(int) val] = _entity.time.time;
            if (val == ActionMode.Dead)
            {
                _entity.targets.Set(TargetType.HostFocus, (IModelEntity) null);
            }
            else if (val == ActionMode.Execute)
            {
                executed = true;
            }
        }

        private void on_exit_mode(ActionMode val)
        {
        }

        public bool active
        {
            get
            {
                // Syncing here keeps the answer current even when it is asked between ticks.
                update_mode();
                return _mode != ActionMode.Dead;
            }
        }

        private ActionMode _mode = ActionMode.Idle;
        /// <summary>
        /// One slot per ActionMode, indexed by its int value; a mode value of 20 or more would
        /// throw.
        /// </summary>
        private readonly double[] _modeTime = new double[20];
    }
}
