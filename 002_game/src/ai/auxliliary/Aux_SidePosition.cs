/*
 * Serves IAuxSidePosition by reading the Transform's world position on every access, so the
 * position follows the Transform as it moves.
 */
using game.ai.entity;
using pure.entity.interfaces;
using UnityEngine;

namespace game.ai.auxliliary
{
	/// <summary>
	/// 寻求一个位置，使用Transform
	/// </summary>
	public class Aux_SidePosition : DataAuxilary, IAuxSidePosition
	{
		public Aux_SidePosition(Transform transform)
		{
			_transform = transform;
		}

		Vector3 IAuxSidePosition.position
		{
			get { return _transform.position; }
		}

		private Transform _transform;
	}
}
