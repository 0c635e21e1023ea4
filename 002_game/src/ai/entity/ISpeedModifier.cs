/*
 * Declares a hook that rewrites an entity's float speed value by reference.
 */
namespace game.ai.entity
{

	using mono.data;

	public interface ISpeedModifier
	{

		void Modify( IModelEntity self ,ref float value );
		
	}

}
