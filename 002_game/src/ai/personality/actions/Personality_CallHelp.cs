/*
 * Action that wraps the investigate task already on output.nextTask in a call-help task. It must
 * run after a node that placed an NpcTask_Investigate there during the same update.
 */
using System;
using game.ai.personality.core;
using game.ai.personality.task;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;

namespace game.ai.personality.actions {
    public class Personality_CallHelp : PersonalityBase {
        protected override void OnStart(PersonalityInput input, PersonalityOutput output) {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            var investigate = output.nextTask as NpcTask_Investigate;
            if (investigate == null) {
                // Throws when no investigate task is pending. The replaced task stays reachable
                // through the new task's source.
                throw new Exception("investigate task lost");
            }
            var task = new NpcTask_CallHelp() {
                source = investigate,
            };
            output.nextTask = task;
            return BehaviorStatus.Success;
        }
    }
}
