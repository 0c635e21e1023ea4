/*
 * True when the entity's next attack exists and is ready, matched against compare; non-model
 * entities always give false.
 */
using game.ai.entity;
using game.ai.machine.vo;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.core {
    public class AICon_HasAttackVO : CpxCondition {
        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            AttackVO vo = model.attackCollection.next;
            bool res = vo != null && vo.ready;
            return compare == res;
        }
    }
}
