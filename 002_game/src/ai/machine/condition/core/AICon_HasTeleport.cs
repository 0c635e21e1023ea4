/*
 * True when Teleport_Dll finds a teleport under the entity's position; non-model entities give
 * false.
 */
using game.ai.entity;
using game.mono.mono;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.core {
    public class AICon_HasTeleport : CpxCondition {
        protected override bool CheckValidate(ref TransitionContext ctx) {
            if (!(ctx.entity is IModelEntity model)) return false;
            Teleport_Dll dll;
            return Teleport_Dll.TryGetTeleportUnderPosition(model, out dll);
        }
    }
}
