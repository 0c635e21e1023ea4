/*
 * Checks whether the entity's Move operation has any of the IOAction flags in action, and matches
 * that against compare.
 */
using game.ai.entity;
using pure.stateMachine.machine;
using pure.utils.input;

namespace game.ai.machine.condition.host {
    public class AICon_IsIOMove : CpxCondition {
        public IOAction action;
        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            var res = model.operation.TryGet(OperationCode.Move, out var vo) &&
                      (vo.io & action) != IOAction.None;
            return compare == res;
        }
    }
}
