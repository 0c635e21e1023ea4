/*
 * Condition that succeeds exactly when the host's current ActionMode equals the configured action
 * and fails otherwise. It keeps no state between updates.
 */
using game.ai.personality.core;
using game.ai.personality.message;
using game.mono.data;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;

namespace game.ai.personality.condition {
    public class Personality_OnMode : PersonalityBase {
        public ActionMode action;

        protected override void OnStart(PersonalityInput input, PersonalityOutput output) { }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            return input.host.mode == action ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
