/*
 * Declares a hook that rewrites an entity's sight value by reference.
 */
namespace game.ai.entity
{
	using UnityEngine;

	public interface ISightModifer
	{

        void Modify(IModelEntity self, ref float sight);
		
	}

}
