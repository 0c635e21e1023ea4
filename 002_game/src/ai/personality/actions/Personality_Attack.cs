/*
 * Action that turns the attack message chosen by an earlier node into an attack task aimed at that
 * message's sideA. It expects a Message_Attack in input.message and writes the new task to
 * output.nextTask.
 */
using System;
using game.ai.personality.core;
using game.ai.personality.message;
using game.ai.personality.task;
using game.mono.data;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;

namespace game.ai.personality.actions {
    public class Personality_Attack : PersonalityBase {
        protected override void OnStart(PersonalityInput input, PersonalityOutput output) {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            var msg = input.message as Message_Attack;
            if (msg == null) {
                // A missing or differently typed message is treated as a tree-layout error, so it
                // throws instead of returning Failure.
                throw new Exception("Message attack require");
            }

            output.nextTask = new NpcTask_Attack() {
                target = msg.sideA,
            };
            return BehaviorStatus.Success;
        }
    }
}
