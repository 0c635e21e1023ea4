/*
 * Lua-callable command that adds or removes buff effects on a model entity: a zero frame removes
 * every renderer carrying the given buff id, and any other frame attaches a renderer that loads
 * the prefab, tracks a bone slot and expires at its due time.
 */
using game.ai.entity;
using game.manager;
using pure.assetdb;
using pure.utils.mathTools;
using UnityEngine;
using XLua;

namespace game.ai.client {

	[GCOptimize]
	[LuaCallCSharp]
	[pure.lua.LuaNameSpace]
	public struct Action_BuffShow {
		public long       id;
		public long       frame;
		public double     duetime;
		public long       buffId;
		public int        bone;
		public HashCode   prefab;

		public void Execute() {
			var e = manager.EntityManager.Find<IModelEntity>(id);
			if (e == null) return;

			if (frame == 0) {
				var count = e.countAttaches;
				// Walks backward so detaching an index does not shift entries not yet visited.
				while (--count >= 0) {
					var r = e.GetAttachAt(count) as BuffRenderer;
					if (r == null) continue;
					if (r.buffId != buffId) continue;
					e.Detach(count);
				}
				return;
			}

			var p = PrefabLoader.GuidToPath(prefab);
			// A prefab hash with no known path adds nothing.
			if (string.IsNullOrEmpty(p)) return;
			var bu = new BuffRenderer(buffId, p, bone, duetime);
			e.Attach(bu);
		}

		internal class BuffRenderer : AuxRendererBase, IAuxBuff {
			private readonly int _bone;
			public long buffId { get; }

			public BuffRenderer(long bid, string prefab, int b, double due)
				: base(prefab, due) {
					buffId = bid;
					_bone  = b;
			}
			/// <summary>
			/// Each update moves the effect to the current position of the stored bone slot; a
			/// destroyed object is skipped.
			/// </summary>
			override protected void UpdatePosition(Transform go, double now) {
				if (!go) return;
				var slot = entity.boneCollection.GetSlot(_bone);
				go.position = slot.position;
			}
		}
	}
}
