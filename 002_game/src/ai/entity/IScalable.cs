/*
 * Declares a single read-write float scale.
 */
namespace game.ai.entity
{

	public interface IScalable
	{

		float scale { get; set;}

	}
}
