/*
 * Clears the model's target slot for the configured TargetType in OnStart and reports Success on
 * every update.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace game.ai.machine.action.core
{
    public class AIAct_RemoveTarget : CpxAction
    {
        public TargetType targetType;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
            // Casting null to IModelEntity picks the Set overload that takes an entity.
            model.targets.Set(targetType, (IModelEntity)null);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
