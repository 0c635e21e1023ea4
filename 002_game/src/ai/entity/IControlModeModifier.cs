/*
 * Declares a hook that rewrites an entity's buff control mode and xor mask by reference.
 */
namespace game.ai.entity
{
    using mono.data;
	using UnityEngine;

	public interface IControlModeModifier
	{
		
		void Modify(IModelEntity self, ref BuffControlMode value, ref BuffControlMode xor );
		
	}

}
