/*
 * Stays running until the result of comparing the model's mode with mode equals check, then fails.
 * The test runs at start and on each update; once the action has failed it stops testing.
 */
using game.ai.entity;
using game.mono.data;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core
{
    public class AIAct_BlockOnMode:CpxAction{
      public ActionMode mode;
        public bool check;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.RUNING;
            internal_update(context,input.GetEntity<IModelEntity>());
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            if (context.status == CompStatus.RUNING)
            {
                internal_update(context,input.GetEntity<IModelEntity>());
            }

            return context.status.Get();
        }

        private void internal_update(IBTContext ctx,IModelEntity model)
        {
            // With check true it fails when model.mode equals mode; with check false it fails when
            // they differ.
            var rs = model.mode == mode;
            if (rs == check)
            {
                ctx.status = CompStatus.FAILURE;
            }
        }
    }
}
