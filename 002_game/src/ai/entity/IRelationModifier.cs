/*
 * Declares a hook that rewrites an entity's Relation flags by reference.
 */
using UnityEngine;

namespace game.ai.entity
{
	
	public interface IRelationModifier
	{

		void Modify( IModelEntity self , ref Relation value  );

	}

}
