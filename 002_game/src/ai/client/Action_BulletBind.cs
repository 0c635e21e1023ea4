/*
 * Lua-callable command that stores its binding data on an existing client bullet, both in a bind
 * helper attached on first use and in the bullet's binding field.
 */
using game.ai.entity;
using XLua;
using UnityEngine;

namespace game.ai.client {

	// 订阅子弹跟随
	[GCOptimize, LuaCallCSharp, pure.lua.LuaNameSpace]
	public struct Action_BulletBind {
		public long id;
		public int bone;
		public long target;
		public int orient;
		public Vector3 offset;
		public Vector3 rotate;

		public void Execute() {
			var e = manager.EntityManager.Find<ClientBullet>(id);
			if (e == null) return;
			var aux = e.GetAttach<Aux_ClientBulletBind>();
			if (aux == null) {
				aux = e.Attach(new Aux_ClientBulletBind());
			}
			aux.info = this;
			e.binding = this;
		}

		/// <summary>
		/// A binding counts as present only when it names a nonzero target, so a default value
		/// reads as false.
		/// </summary>
		public static implicit operator bool(Action_BulletBind exists) {
			return exists.target != 0;
		}

	}
}
