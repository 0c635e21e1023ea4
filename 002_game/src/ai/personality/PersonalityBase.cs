/*
 * Base for personality behavior-tree nodes, fixing the tree's input to PersonalityInput and its
 * output to PersonalityOutput.
 */
using pure.behavior;
using game.ai.personality.core;

namespace game.ai.personality
{
	public abstract class PersonalityBase : BehaviorTree<PersonalityInput,PersonalityOutput>
	{
	}
}
