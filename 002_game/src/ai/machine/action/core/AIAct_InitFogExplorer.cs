/*
 * Attaches an Aux_FogExplorer built from the configured radius to the entity's model, all inside
 * OnStart. The context is marked COMPLETE before attaching, and OnUpdate always reports Success.
 */
using game.ai.auxliliary;
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace game.ai.machine.action.core
{
    public class AIAct_InitFogExplorer : CpxAction
    {
        public float radius;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
            // The explorer is attached again on every start, with no check for one already
            // present.
            input.GetEntity<IModelEntity>().Attach(new Aux_FogExplorer(radius));
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
