/*
 * One-shot test decided in OnStart: does the attack collection have a next entry that is ready?
 * OnUpdate only repeats the result.
 */
using game.ai.entity;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core
{
    public class AIAct_HasAttackVO : CpxAction
    {
        public bool compare;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var context = GetContext<RpxZero>(input);
            var next = model.attackCollection.next;
            
            var v = next != null && next.ready;
            // A result equal to compare fails and any other completes, so with compare true it
            // completes only when no ready attack exists.
            context.status = v == compare ? CompStatus.FAILURE : CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            return context.status.Get();
        }
    }
}
