/*
 * Gives Lua the plot an entity's scene-tree runner is currently on, or null when no model entity
 * has that id.
 */
using game.ai.entity;
using game.ai.scenetree;
using game.manager;
using game.mono.mono;
using pure.lua;
using XLua;

namespace dl.lua
{
	[LuaNameSpace]
	[LuaCallCSharp]
	public static class BridgeLuaScene
	{
		[LuaNameSpace]
		public static Plot_Dll GetNowPlot(long entityId)
		{
			var e = EntityManager.Find<IModelEntity>(entityId);
			if (e == null)
				return null;
			return (e.GetAttach<Aux_SceneTreeRunner>().input as SceneInput).plot;
		}
	}
}
