/*
 * Declares a source whose Calculate returns a float speed.
 */
namespace game.ai.entity
{
    using UnityEngine;
    using XLua;

	public interface ISpeedSource
	{

        float Calculate();

	}
	
}
