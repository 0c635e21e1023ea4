/*
 * Lua-callable command that updates an existing bullet's server position, rotation and yaw
 * orientation; unknown ids are ignored.
 */
using pure.assetdb;

namespace game.ai.client {

	[XLua.GCOptimize]
	[XLua.LuaCallCSharp]
	[pure.lua.LuaNameSpace]
	public struct Action_BulletTransform {
		public long id;
		public int index;
		public UnityEngine.Vector3 position;
		public UnityEngine.Vector3 rotate;
		public int bindscreen;

		public void Execute() {
			var e = manager.EntityManager.Find<ClientBullet>(id);
			if (e == null)return;
			e.serverPos = position;
			e.rotate = UnityEngine.Quaternion.Euler(rotate);
			e.orientation = rotate.y;
		}
	}
}
