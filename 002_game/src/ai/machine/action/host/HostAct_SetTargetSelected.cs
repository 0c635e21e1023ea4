/*
 * One-shot. If the current target is an NPC, it switches the target's action mode between the
 * plain and selected variants and then fails. A true value maps Idle to IdleSelected and Execute
 * to ExecuteSelected; false maps them back.
 */
using game.ai.entity;
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace game.ai.machine.action.host
{
    public class HostAct_SetTargetSelected : CpxAction
    {
        public bool value;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var target = model.targets.Get(TargetType.Current);
            if (target != null) select_npc(target);
            GetContext<RpxZero>(input).status = CompStatus.FAILURE;
        }

        private void select_npc(IModelEntity en)
        {
            // Targets without the Npc flag are left unchanged.
            if ((en.entityType & EntityType.Npc) == 0) return;
            if (value)
            {
                // Modes other than the two listed are left as they are, so repeating the action
                // with the same value changes nothing further.
                switch (en.mode)
                {
                    case ActionMode.Idle:
                        en.mode = ActionMode.IdleSelected;
                        break;
                    case ActionMode.Execute:
                        en.mode = ActionMode.ExecuteSelected;
                        break;
                }
            }
            else
            {
                switch (en.mode)
                {
                    case ActionMode.IdleSelected:
                        en.mode = ActionMode.Idle;
                        break;
                    case ActionMode.ExecuteSelected:
                        en.mode = ActionMode.Execute;
                        break;
                }
            }
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Failure;
        }
    }
}
