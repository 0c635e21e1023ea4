/*
 * Answers an alarm with an investigate task for the caller at the alarm's location, passing along
 * count, which defaults to 1. The update throws unless the message is a Message_Alarm; otherwise
 * it sets the task as nextTask, marks the message accepted and succeeds.
 */
using game.ai.personality.core;
using game.ai.personality.message;
using game.ai.personality.task;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.personality.actions {
    public class Personality_Investigate : PersonalityBase {
        /// <summary>
        /// Copied into each task this node creates, so a change affects only tasks made after it.
        /// </summary>
        public int count = 1;

        protected override void OnStart(PersonalityInput input, PersonalityOutput output) {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            if (!(input.message is Message_Alarm msg)) throw new System.Exception("no alarm message");

            var investigate = new NpcTask_Investigate {
                wanted = msg.caller,
                location = msg.location,
                count = count
            };
            output.nextTask = investigate;
            msg.status = MessageEvent.Status.Accept;
            return BehaviorStatus.Success;
        }
    }
}
