/*
 * Four punch hit kinds with implicit values, from Normal 0 through Laydown 3.
 */
namespace game.ai.entity.handler.punch
{
	
	public enum PunchHit
	{
		Normal,
		Fly,
		Air,
		Laydown
	}
}
