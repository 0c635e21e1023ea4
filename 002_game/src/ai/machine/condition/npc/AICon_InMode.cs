/*
 * True when the entity's action mode equals mode, matched against compare; non-model entities give
 * false whatever compare is.
 */
using game.ai.entity;
using game.mono.data;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.npc {
    public class AICon_InMode : CpxCondition {
        public ActionMode mode;
        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            var res = model.mode == mode;
            return res == compare;
        }
    }
}
