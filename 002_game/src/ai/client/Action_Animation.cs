/*
 * Lua-callable command that sets one animator parameter on a model entity, but only when that
 * entity is server-controlled or its operation is unlocked for exactly this command's frame.
 */
using game.ai.entity;
using game.mono.data;
using game.physic;
using pure.utils.animation;
using UnityEngine;
using XLua;

namespace  game.ai.client {


	[GCOptimize]
	[LuaCallCSharp]
	[pure.lua.LuaNameSpace]
	public struct Action_Animation {
		public long   id;
		public double time;
		public int    type;
		public int    name;
		public long   frame;
		public float  value;

		public void Execute() {
			var e = manager.EntityManager.Find<entity.IModelEntity>(id);
			if (e == null) {
				pure.utils.debug.GlobalLogger.Warn(string.Format("Entity {0} lost", id));
				return;
			}

			var atype = (AnimatorControllerParameterType)type;
			// Any other frame on a non-server entity is dropped with no warning.
			var can_change =
				e.operation.GetAuthority(e) == OperateAuthority.Server ||
				e.operation.unlockFrame == frame;
			if (!can_change) {
				return;
			}

			new AnimatorSetJob().Call(e, name, atype, value);
		}
	}
}
