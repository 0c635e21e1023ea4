/*
 * Lua-callable command that looks up a model entity by id and sets its action mode, logging a
 * warning and stopping when the entity is gone.
 */
using XLua;

namespace  game.ai.client {
	[GCOptimize]
	[LuaCallCSharp]
	[pure.lua.LuaNameSpace]
	public struct Action_AIMode {
		public long   id;
		public long   frame;
		public double time;
		public int    mode;

		public void Execute() {
			var e = manager.EntityManager.Find<entity.IModelEntity>(id);
			if (e == null) {
				pure.utils.debug.GlobalLogger.Warn(string.Format("Entity {0} lost", id));
				return;
			}
			e.mode = (mono.data.ActionMode)mode;
		}
	}
}
