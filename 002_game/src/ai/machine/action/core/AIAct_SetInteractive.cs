/*
 * Writes the configured interactive flag onto the entity on start and completes at once. Updates
 * always report success.
 */
using game.ai.entity;

using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core {

    public class AIAct_SetInteractive : CpxAction {
        /// <summary>
        /// The value assigned to the entity's interactive property.
        /// </summary>
        public bool interactive;
        
        protected override void OnStart(CpxInput input, CpxOutput output) {
           IModelEntity me = input.GetEntity<IModelEntity>();
           me.interactive = interactive;
           RpxZero ctx = GetContext<RpxZero>(input);
           ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
           return BehaviorStatus.Success;
        }
    }
}
