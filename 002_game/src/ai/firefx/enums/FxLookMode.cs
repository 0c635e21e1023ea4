/*
 * Chooses an effect look mode of target position, current or host; TargetPos is the default 0.
 */
namespace game.ai.firefx.enums
{
	
	public enum FxLookMode
	{

		TargetPos = 0,

		Current = 1,

		Host = 2

	}
}
