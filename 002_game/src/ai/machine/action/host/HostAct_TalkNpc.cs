/*
 * One-shot: passes the current target's id to BridgeCallLua.TalkNpc, then reports failure.
 */
using game.ai.entity;
using game.lua;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.host
{
    public class HostAct_TalkNpc : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var target = model.targets.Get(TargetType.Current);
            // A current target must exist here, because its id is read without a null check.
            BridgeCallLua.TalkNpc(target.id);
            GetContext<RpxZero>(input).status = CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Failure;
        }
    }
}
