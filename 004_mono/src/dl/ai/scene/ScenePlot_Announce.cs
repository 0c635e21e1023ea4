/*
 * Scene node that shows text through a Lua announce panel for a fixed time. OnStart finds the Lua
 * table, casts it to IPlotAnnouncePanel, looks up the panel's mediator, shows langTxt and records
 * the start time. OnUpdate hides the panel and completes once more than time has passed.
 */
using System;
using game.ai.scenetree;
using game.manager;
using game.mediator;
using game.ui;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.ticker;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.memory;
using UnityEngine;
using XLua;

namespace dl.ai.scene
{
	[Tree("scene:plotAnnounce")]
	public sealed class ScenePlot_Announce : SceneActBase
	{
		private class Context : BTContext
		{
			internal int currentIndex;
			internal double duetime;

			internal IPlotAnnouncePanel panel;
			
			internal MediatorCore med;
			
			internal bool started;
			
			internal double startTime;

			protected override void Clean()
			{
				base.Clean();
				panel		= null;
				med			= null;
				started		= false;
				startTime	= 0;
			}
		}
		//luaFile字段支持自定义字段，不填默认加载PlotAnnounceMediator_Main.lua
		public string	luaFile;
		public double	time;
		public string	langTxt = string.Empty;

		protected override void OnStart(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);

			// An empty luaFile falls back to PlotAnnounceMediator_Main; otherwise only the file
			// name part of luaFile is used for the lookup.
			var lua = string.IsNullOrEmpty(luaFile) ? "PlotAnnounceMediator_Main" : FileTools.GetFileName(luaFile);

			if (!LuaManager.TryGet(lua, out LuaTable tb))
			{
				// A missing Lua table throws rather than completing, so the node cannot run
				// without it.
				throw new Exception($"Lua file lost: {lua}");
			}

			ctx.panel = tb.Cast<IPlotAnnouncePanel>();
			
			ctx.med			= PanelManager.GetMediator(ctx.panel.getPanel());

			ctx.started		= false;
			
			ctx.panel.show(langTxt);

			ctx.startTime = input.now;
			
			ctx.status  = CompStatus.RUNING;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);

			// The comparison is strictly greater: with time 3 and a start at 10, the panel hides
			// on the first update where now is past 13.
			if (ctx.status == CompStatus.RUNING && input.now - ctx.startTime > time)
			{
				ctx.panel.hide();
				ctx.status = CompStatus.COMPLETE;
			}
			if (ctx.status == CompStatus.COMPLETE)
				return BehaviorStatus.Success;
			return BehaviorStatus.Running;
		}
	}
}
