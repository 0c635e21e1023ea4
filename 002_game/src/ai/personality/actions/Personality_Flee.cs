/*
 * Turns an attack message into a flee task. OnStart marks the node Running. The first update
 * requires a Message_Attack, builds an NpcTask_Flee away from the attacker and its position at
 * that moment, hands the task out as nextTask and succeeds.
 */
using game.ai.personality.core;
using game.ai.personality.message;
using game.ai.personality.task;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.personality.actions
{
    public class Personality_Flee : PersonalityBase
    {
        protected override void OnStart(PersonalityInput input, PersonalityOutput output)
        {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output)
        {
            // Any other message type throws, so this node must only run for attack messages.
            if (!(input.message is Message_Attack atk))
            {
                throw new System.Exception("require Message Attack");
            }

            var flee = new NpcTask_Flee
            {
                awayfrom = atk.sideA,
                location = atk.sideA.position
            };

            output.nextTask = flee;
            return BehaviorStatus.Success;
        }
    }
}
