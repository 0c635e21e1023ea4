/*
 * Turns the host toward the Move operation's world point, if there is one, and completes at start.
 * OnUpdate always reports success, so the action takes effect once per entry.
 */
using game.ai.entity;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.input;


namespace game.ai.machine.action.host
{
    public class HostAct_IOOrient : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var ctx = GetContext<RpxZero>(input);
            if (model.operation.TryGet(OperationCode.Move, out OperationVO io))
            {
                model.LookAt(io.world);
            }
            ctx.status = CompStatus.COMPLETE;
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
