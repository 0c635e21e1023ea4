/*
 * Lua-callable command that creates a client bullet the first time its id is seen, attaches at
 * most one renderer per index, and places the bullet with a server position one frame ahead along
 * its velocity.
 */
using game.ai.firefx.bullet.auxiliary;
using game.manager;
using pure.assetdb;
using pure.utils.mathTools;
using UnityEngine;
using XLua;

namespace game.ai.client {

	[GCOptimize]
	[LuaCallCSharp]
	[pure.lua.LuaNameSpace]
	public struct Action_BulletAdd {

		public long      id;
		public int       index;
		public Vector3   position;
		public Vector3   rotate;
		public Vector3   velocity;
		public HashCode  prefab;
		public int       bindscreen;

		public void Execute() {
			var e = EntityManager.Find<ClientBullet>(id);
			if (e == null) {
				e = new ClientBullet();
				e.id = id;
				e.Start();
				EntityManager.Add(e);
			}

			add_renderer(e);

			e.MoveTo(position);
			// For example, velocity (10,0,0) with a frame delta of 0.02 puts serverPos 0.2 units
			// ahead on x.
			var speed_present = Time.deltaTime;
			e.serverPos = position + velocity * speed_present;
			e.rotate = Quaternion.Euler(rotate);
			e.orientation = rotate.y;
		}

		private void add_renderer(pure.stateMachine.interfaces.IComplexEntity host) {

			// A renderer with the same index already present means this command only moves the
			// bullet.
			var list = host.GetAttachs<BulletRenderer>();
			foreach (var item in list) {
				if (item.idx == index) {
					return;
				}
			}

			var path = PrefabLoader.GuidToPath(prefab);
			// No renderer is added when the prefab hash has no path.
			if (string.IsNullOrEmpty(path)) return;

			var r = new BulletRenderer(path) { idx = index };
			host.Attach(r);
		}
	}

}
