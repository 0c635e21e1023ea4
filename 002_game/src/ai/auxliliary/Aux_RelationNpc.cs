/*
 * Resolves this entity's relation to a target. The result is None for a null or inactive target,
 * Self for the entity itself, and the entity's own relation value when the target is the host. Any
 * other target is an Ally if the two relation values are equal and an Enemy otherwise.
 */
using game.ai.entity;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;

namespace game.ai.auxliliary
{
	/// <summary>
	/// 与阵营有关的时候使用此功能
	/// </summary>
	public class Aux_RelationNpc : IAux_Relation
	{
		private IModelEntity _entity;

		void IAuxiliary.SetEntity(IEntity entity)
		{
			_entity = entity as IModelEntity;
		}

		void IAuxiliary.Enter()
		{
		}


		void IAuxiliary.Exit()
		{
		}

		Relation IAux_Relation.GetRalationTo(IModelEntity target)
		{
			if (target == null || !target.active) return Relation.None;

			if (target == _entity)
				return Relation.Self;

			if (target.isHost)
			{
				return _entity.relation;
			}

			return _entity.relation == target.relation
				? Relation.Ally
				: Relation.Enemy;
		}
	}
}
