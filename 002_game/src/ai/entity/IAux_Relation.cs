/*
 * Declares an auxiliary that reports an entity's Relation to a target.
 */
namespace game.ai.entity
{
	public interface IAux_Relation : pure.entity.interfaces.IAuxiliary
    {
		Relation GetRalationTo(IModelEntity target);
    }
}
