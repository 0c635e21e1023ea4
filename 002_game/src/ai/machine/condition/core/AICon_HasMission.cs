/*
 * Asks the Lua mission bridge whether the entity's id has missionId and matches the answer against
 * compare; any entity type is accepted.
 */
using game.lua;
using pure.stateMachine.machine;

namespace game.ai.machine.condition.core {
    public class AICon_HasMission : CpxCondition {
        public int missionId;
        public bool compare;
        public bool debug;


        protected override bool CheckValidate(ref TransitionContext ctx) {
            var entity = ctx.entity;
            var res = BridgeLuaMissionManager.EntityHasMission(entity.id, missionId);

            return res == compare;
        }
    }
}
