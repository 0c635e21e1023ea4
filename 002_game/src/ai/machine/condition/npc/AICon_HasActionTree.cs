/*
 * Passes when having an action tree for mode in the Normal phase equals compare; non-model
 * entities give false even when compare is false.
 */
using game.ai.entity;
using game.mono.data;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.npc {
    public class AICon_HasActionTree : CpxCondition {
        public bool compare = true;

        public ActionType mode;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            return !(ctx.entity is IModelEntity model)
                   ? false
                   : (model.actionCollection.TryGet(mode, ActionPhase.Normal, out _) == compare);
        }
    }
}
