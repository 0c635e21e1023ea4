/*
 * Declares a hook that rewrites an entity's color and integer add value by reference.
 */
namespace game.ai.entity
{
    using UnityEngine;

	public interface IColorModifier
	{

		void Modify(IModelEntity self, ref Color value, ref int add);
		
	}


}
