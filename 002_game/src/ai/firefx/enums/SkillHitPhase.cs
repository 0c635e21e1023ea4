/*
 * Marks a special hit phase of a skill, with None (0) as the default.
 */
namespace game.ai.firefx.enums
{
	
	public enum SkillHitPhase
    {
		None = 0,

        ///终结命中
		FinalHit = 1,
		
        ///击杀一次中断
		KillOnce = 2,
		
	}
}
