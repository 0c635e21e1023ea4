/*
 * Declares a hook that rewrites an entity's integer slot lock value by reference.
 */
namespace game.ai.entity
{
	using UnityEngine;

	public interface ISlotLockModifier
	{

		void Modify( IModelEntity self , ref int value );
		
	}

}
