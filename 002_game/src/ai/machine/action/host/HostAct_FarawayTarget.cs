/*
 * Each tick drops the host's Current target when it is inactive or too far away, and the action
 * keeps running forever. is_too_far first accepts a target whose nearby range contains the host.
 * Otherwise it measures planar distance to the target's auxiliary side position if there is one,
 * or uses DistanceTo, and compares that with distance. An NPC target is dropped only while the NPC
 * is in IdleSelected, and the NPC is then set back to Idle; an NPC in any other mode stays
 * targeted however far it is.
 */
using game.ai.entity;
using game.mono.data;
using game.physic;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.mathTools;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;

namespace game.ai.machine.action.host
{
    public class HostAct_FarawayTarget:CpxAction
    {
        public float distance;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.RUNING;
        }

        private void move_next(IModelEntity model)
        {
            IModelEntity me = model.targets.Get(TargetType.Current);
            if (me == null) return;
            if (!me.active)
            {
                clear_target(model);
                return;
            }
            if (!is_too_far(model, me)) return;
            var me_type = me.entityType;
            if ((me_type & EntityType.Npc) != 0)
            {
                // 与NPC交互不能超过距离
                if (me.mode == ActionMode.IdleSelected)
                {
                    me.mode = ActionMode.Idle;
                    clear_target(model);
                }
            }
            else
            {
                clear_target(model);
            }
        }

        private static void clear_target(IModelEntity model)
        {
            model.targets.Set(TargetType.Current, null);
        }

        private bool is_too_far(IMovable model, IModelEntity en)
        {
            if (en.nearbyData != null && en.nearbyData.range.InRange(model.position, en.position)) {
                return false;
            }
            var aux_sp = en.GetAttach<IAuxSidePosition>();
            // Example: with distance 5, a side position exactly 5.0 away already counts as too
            // far, because the test is >=.
            var ds = aux_sp != null ? (model.position - aux_sp.position).ToVec2().magnitude : en.DistanceTo(model);
            return ds >= distance;
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            IModelEntity model = input.GetEntity<IModelEntity>();
            move_next(model);
            return BehaviorStatus.Running;
        }
    }
}
