/*
 * Places a buff effect at the entity's bone slot on each position update, finding the slot by the
 * bone name's hash; a null or empty name uses slot key 0.
 */
using pure.entity.interfaces;

using UnityEngine;

namespace game.ai.entity
{
	public class BuffRenderer : AuxRendererBase , IAuxBuff {

		private readonly int _bone;

		public long buffId { get; }

		public BuffRenderer( long bid, string prefab, string b, double due ) : base( prefab, due ) {
			buffId = bid;
			_bone = string.IsNullOrEmpty( b ) ? 0 : b.GetHashCode();
		}


		protected override void UpdatePosition( Transform go, double now ) {
			if ( !go ) return;

			BoneCollection.Slot slot = entity.boneCollection.GetSlot( _bone );

			go.position = slot.position;
		}



	}
}
