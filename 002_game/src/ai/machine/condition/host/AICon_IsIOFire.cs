/*
 * True when the entity has a Fire operation whose slot is active; the result is matched against
 * compare.
 */
using game.ai.entity;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.host {
    public class AICon_IsIOFire : CpxCondition {
        public bool compare;

        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            var res = has_fire(model);
            return compare == res;
        }

        /// <summary>
        /// A Fire entry alone is not enough; its slot must also be active.
        /// </summary>
        private static bool has_fire(IModelEntity en) {
            OperationCollection opc = en.operation;
            return opc.TryGet(OperationCode.Fire, out var vo) &&
                   opc.GetSlotActive(vo.slot);
        }
    }
}
