/*
 * Lua-callable command that sets the auto mode of an entity's operation, only when that entity is
 * the scene's follow target; anything else is ignored.
 */
namespace  game.ai.client {
	[pure.lua.LuaNameSpace, XLua.LuaCallCSharp, XLua.GCOptimize]
	public struct Action_AutoMode {
		public long id;
		public int mode;

		public void Execute() {
			var e = manager.EntityManager.Find<entity.IModelEntity>(id);
			if (e == null) {
				return;
			}
			if (e != manager.SceneCenter.followTarget) return;
			e.operation.autoMode = (AIAutoMode)mode;
		}
	}
}
