/*
 * True when the scene's follow target is a model entity whose Current target slot holds this
 * entity's id, matched against compare.
 */
using game.ai.entity;
using game.manager;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.core {
    public class AICon_Selected : CpxCondition {
        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            var main = SceneCenter.followTarget as IModelEntity;
            var res = main != null && main.targets.GetSlot(TargetType.Current) == model.id;
            return compare == res;
        }
    }
}
