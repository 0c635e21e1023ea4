/*
 * Declares a source whose Calculate returns a Vector3 position.
 */
namespace game.ai.entity
{
    using UnityEngine;

    public interface IDestinySource
    {

		Vector3 Calculate();
		
	}


}
