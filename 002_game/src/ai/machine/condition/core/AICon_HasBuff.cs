/*
 * Tests whether any flag in mode is set in the entity's buffMode and matches that result against
 * compare; non-model entities give false.
 */
using game.ai.entity;
using game.mono.data;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.core {
    public class AICon_HasBuff : CpxCondition {
        public BuffControlMode mode;
        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity entity)) return false;
            bool res = (entity.buffMode & mode) != 0;
            return compare == res;
        }
    }
}
