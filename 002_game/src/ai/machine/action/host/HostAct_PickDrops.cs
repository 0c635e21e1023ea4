/*
 * One-shot. If the entity's current target has Aux_Drop data, the drop is picked by the entity
 * itself when it is the host. Otherwise its Follow target picks it. The action then reports
 * failure.
 */
using game.ai.entity;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.host
{
    public class HostAct_PickDrops : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var target = model.targets.Get(TargetType.Current);
            if (target != null)
            {
                pick_drop(model, target);
            }
            
            GetContext<RpxZero>(input).status = CompStatus.FAILURE;
        }

        static private void pick_drop(IModelEntity model, IModelEntity en)
        {
            var pick = model;
            var isAuto = false;
            // A non-host picks on behalf of its Follow target, and afterwards clears its own
            // current target even if CanPick refused.
            if (!pick.isHost)
            {
                pick = model.targets.Get(TargetType.Follow);
                isAuto = true;
            }

            // With no Follow target it returns early and leaves the current target set.
            if (pick == null)
                return;
            if (!(en.data is Aux_Drop aux))
                return;
            if (aux.CanPick(pick))
            {
                aux.Pick(pick);
            }

            if (isAuto)
            {
                model.targets.Set(TargetType.Current, null);
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Failure;
        }
    }
}
