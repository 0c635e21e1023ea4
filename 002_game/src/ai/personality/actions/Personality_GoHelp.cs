/*
 * Answers a help request with a go-help task. The update requires a Message_Help, creates an
 * NpcTask_GoHelp for the caller and its wanted entity, sets it as nextTask and succeeds in one
 * step.
 */
using game.ai.personality.core;
using game.ai.personality.message;
using game.ai.personality.task;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.personality.actions
{
    public class Personality_GoHelp : PersonalityBase
    {
        protected override void OnStart(PersonalityInput input, PersonalityOutput output)
        {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output)
        {
            if (!(input.message is Message_Help msg)) throw new System.Exception("no help message");

            var help = new NpcTask_GoHelp
            {
                helpTarget = msg.caller,
                wanted = msg.wanted
            };

            output.nextTask = help;
            // Marks the message accepted once the task is set; a non-help message has already
            // thrown before this point.
            msg.status = MessageEvent.Status.Accept;

            return BehaviorStatus.Success;
        }
    }
}
