/*
 * Writes the configured visibility onto the entity on start and completes at once. Updates always
 * report success.
 */
using game.ai.entity;

using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core {


    public class AIAct_SetVisible : CpxAction {
        /// <summary>
        /// The value assigned to the entity's visible property.
        /// </summary>
        public bool visible;
        protected override void OnStart(CpxInput input, CpxOutput output) {
            input.GetEntity<IModelEntity>().visible = visible;
            RpxZero ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
