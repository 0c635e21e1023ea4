/*
 * Runs the personality behavior tree for one NPC think step and turns its result into an NpcTask;
 * the sealed sequence, parallel, selector and random-decorator node types are bound to the same
 * input and output. Every PersonalityRoot shares one static input buffer and one static output
 * buffer, which Update fills from the ThinkVO and empties afterwards.
 */
using System.Collections.Generic;
using pure.behavior;
using game.ai.personality.actions;
using game.ai.personality.core;
using game.ai.personality.task;

namespace game.ai.personality
{

    class ThinkPhaseComparer : IEqualityComparer<ThinkPhase>
    {
        public bool Equals(ThinkPhase x, ThinkPhase y)
        {
            return (x == y);
        }
        public int GetHashCode(ThinkPhase obj)
        {
            
            return (int)obj;
        }
    }

    public class PersonalityRoot : BehaviorTree_Root<PersonalityInput,PersonalityOutput>
	{
		private static readonly PersonalityInput s_input = new PersonalityInput();
		private static readonly PersonalityOutput s_output = new PersonalityOutput();

		public NpcTask Update(ref ThinkVO vo)
		{
			try
			{
				s_input.Set(vo.self).Set(this);
				s_input.now = vo.now;
				s_input.extraMessage = vo.messages;
				s_input.debuging = vo.debug;
				var re = base.Update(s_input, s_output);
				// Only a Success result yields a task; any other status gives null.
				return re == BehaviorStatus.Success ? s_output.nextTask : null;
			}
			finally
			{
				// Runs even when the tree throws, so the shared buffers never carry one NPC's data
				// into the next call.
				s_input.Reset();
				s_output.Reset();
			}
		}
	}

	public sealed class PersonalityComposition_Seq : BehaviorTree_Sequence<PersonalityInput,PersonalityOutput>
	{
	}

	public sealed class PersonalityComposition_Pal : BehaviorTree_Parallel<PersonalityInput,PersonalityOutput>
	{
	}

	public sealed class PersonalityComposition_Selector : BehaviorTree_SequenceSelector<PersonalityInput,PersonalityOutput>
	{
	}

	public sealed class PersonalityDeco_Random : BehaviorDeco_Random<PersonalityInput,PersonalityOutput>
	{
		/// <summary>
		/// The random draw comes from the host's nextRandom value.
		/// </summary>
		protected override float GetRandom(PersonalityInput input)
		{
			return input.host.nextRandom;
		}
	}
}
