/*
 * Action that turns the NPC's current flee task into a call-police task. It copies who to report
 * and where from the flee task, and takes count from this node's configuration.
 */
using System;
using game.ai.personality.core;
using game.ai.personality.task;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using UnityEngine;

namespace game.ai.personality.actions {
    public class Personality_CallPolice : PersonalityBase {
        /// <summary>
        /// Copied unchanged into each NpcTask_CallPolice this node creates.
        /// </summary>
        public int count;

        protected override void OnStart(PersonalityInput input, PersonalityOutput output) {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            NpcTask_Flee task;
            // Reads the flee task from input.npc.nextTask, the NPC's own state, not from
            // output.nextTask. It throws when the NPC holds no flee task.
            if ((task = input.npc.nextTask as NpcTask_Flee) == null) {
                throw new Exception("call police require flee task");
            }

            var callPolice = new NpcTask_CallPolice() {
                wanted = task.awayfrom, location = task.location, count = count,
            };
            output.nextTask = callPolice;
            return BehaviorStatus.Success;
        }
    }
}
