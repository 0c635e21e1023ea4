/*
 * Checks once, at start, whether the host's data is an Aux_Host with executed set, and whether
 * that matches value. A match completes the action and a mismatch fails it; OnUpdate only reports
 * the stored result.
 */
using game.ai.auxliliary;
using game.ai.entity;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;


namespace game.ai.machine.action.host
{
    public class HostAct_HostExecuted : CpxAction
    {
        public bool value;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var aux = model.data as Aux_Host;
            // Data that is missing or is not an Aux_Host counts as not executed, so with value
            // false the action then succeeds.
            var ok = aux != null && aux.executed;
            var ctx = GetContext<RpxZero>(input);
            ctx.status = ok == value ? CompStatus.COMPLETE : CompStatus.FAILURE;
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            return ctx.status.Get();
        }
    }
}
