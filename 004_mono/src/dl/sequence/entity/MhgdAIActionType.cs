/*
 * Holds five AI action keys. The values mix plain names with ones using :: separators, so any
 * match against them must be exact.
 */
using System.Diagnostics.CodeAnalysis;

namespace dl.sequence.entity
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static class MhgdAIActionType
    {
		public const string INIT_SEQUENCE_CHILD = "aiInitSequenceChildRenderer";
		
        public const string INIT_CIRCLE_SHADOW = "aiInitCircleShadow";
        
        public const string SEARCH_FIGHT_TARGET	= "mhgd::ai::searchFightTarget";
        
        public const string FIGHT_ROBOT = "robot::fightRobot";
        
        public const string ADD_VISIBILITY_AUX	= "aiAddIgnorePetAux";
    }
}
