/*
 * Declares a hook that rewrites an entity's color and a bool flag by reference.
 */
namespace game.ai.entity
{
	using UnityEngine;

	public interface IForceColorModifier
	{

		void Modify(IModelEntity self, ref Color value, ref bool val);

	}


}
