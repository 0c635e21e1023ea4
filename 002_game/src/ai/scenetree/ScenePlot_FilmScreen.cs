/*
 * Two plot nodes drive Lua panels, and a third only carries data. ScenePlot_FilmScreen shows or
 * hides the black-screen panel once and finishes. ScenePlot_Panel opens the speech panel, then
 * walks its ScenePlot_PanelContent children one line at a time, sending each through ToLua to the
 * panel's talk. It moves to the next line either when the current line's time is up or when the
 * runner raises processNext. It finishes and hides the panel once every child is used, or when
 * Quick mode is on.
 */
using game.mono.mono;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.utils.fileTools;
using pure.utils.memory;

namespace game.ai.scenetree
{
	/// <summary>
	///  黑屏通知------立即完成
	/// </summary>
	public sealed class ScenePlot_FilmScreen: SceneActBase
	{
        public bool openPanel; //是否显示黑屏
		public string luaFile; //通知lua的文件路径

        protected override void OnStart(SceneInput input, SceneOutput output)
		{
			// 根据 黑屏标志 来通知
			var file = string.IsNullOrEmpty(luaFile) ? "PlotFilmMediator_Mission" : 
				FileTools.GetFileName(luaFile);
			if (!LuaManager.TryGet(file, out var ltb))
                throw new System.Exception($"lua file lost: {file}");
			var luaPanel = ltb.Cast<IPlotPanel>();
			var plot = input.plot;
			if (!plot)
                throw new System.Exception("no plot found");
			// With openPanel set, the panel is shown only in Normal mode, so nothing is sent in
			// Quick mode. Without openPanel, the panel is always hidden.
			if(openPanel && input.mode==ProcessMode.Normal) luaPanel.show(plot.plotId, plot.canQuick, plot.canProcess);
			else if(!openPanel) luaPanel.hide();
			var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
	/// <summary>
	/// 发言面板------等同的loader
	/// </summary>
	public sealed class ScenePlot_Panel : SceneActBase, IDistributor
	{
        public string luaFile;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
			// Quick mode completes without loading the Lua file or opening the panel.
			if (input.mode == ProcessMode.Quick)
			{
				ctx.status = CompStatus.COMPLETE;
			}
			else
			{
                var file = string.IsNullOrEmpty(luaFile) ? "PlotSpeakPanel_Mission" : FileTools.GetFileName(luaFile);
                if (!LuaManager.TryGet(file, out var ltb))
                    throw new System.Exception($"Lua file lost: {file}");
                ctx.panel = ltb.Cast<IPlotSpeakPanel>();
                ctx.med = game.mediator.PanelManager.GetMediator(ctx.panel.getPanel());
                // The node does not count as started until the panel's mediator is active, and no
                // line is sent before then.
                ctx.started = false;
                var plot = input.plot;
                if (!plot)
                    throw new System.Exception("Plot lost");
                ctx.panel.show(plot.plotId, plot.canQuick, plot.canProcess);
                input.runner.processNext.AddListener(process_next);
                ctx.status = CompStatus.RUNING;
            }
        }

		private void process_next(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			// On a fresh context duetime is zero, so OnUpdate calls this every tick until the
			// mediator turns active and the first line goes out.
			if (ctx.med.active)
			{
				ctx.started = true;
			}
			if (!ctx.started) return;
			if (ctx.currentIndex >= numChildren)
			{
				quick_finish(ctx, input);
				return;
			}
			while (true)
			{
				if (ctx.currentIndex >= numChildren)
				{
					quick_finish(ctx, input);
					return;
				}

				var child = GetChildAt(ctx.currentIndex) as ScenePlot_PanelContent;
				if (child == null)
					throw new UnityEngine.UnityException($"child at {ctx.currentIndex} is no plot panel content");
				ctx.currentIndex++;
				var hid = child.heroId;
				// Children meant for another hero are skipped without being sent; a heroId of -1
				// is accepted for any hero.
				if (hid == -1 || hid == BridgeCallEntity.heroId)
				{
                    // Line time is duration plus interval plus half a second. For example,
                    // duration 2 and interval 1 at now 10 give a duetime of 13.5. A sum of zero or
                    // less makes the duetime infinite, so only processNext moves the panel on.
                    var dur = child.duration + child.interval;
                    if (dur <= 0f) dur = float.PositiveInfinity;
                    ctx.duetime = input.now + dur + 0.5;
                    ctx.panel.talk(child.ToLua());
                    break;
                }
			}
		}
		// 强行结束流程
		private void quick_finish(Context ctx, SceneInput input)
		{
			ctx.status = CompStatus.COMPLETE;
			input.runner.processNext.RemoveListener(process_next);
			ctx.panel.hide();
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
			var ctx = GetContext<Context>(input);
			if (ctx.status == CompStatus.RUNING)
			{
				// 立即播放
				if (input.mode == ProcessMode.Quick)
				{
					quick_finish(ctx, input);
				}
				else if (input.now >= ctx.duetime)
				{
					process_next(input, output);
				}
			}
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
		}

		protected override void OnStop(SceneInput input, SceneOutput output)
		{
			// 这里负责在退出时去掉剩余监听
			if (input.runner != null) input.runner.processNext.RemoveListener(process_next);
		}

		//上下文
		private class Context: BTContext
		{
			internal int currentIndex; //当前执行的index
			internal double duetime; //结束时间
            internal IPlotSpeakPanel panel;
			internal game.mediator.MediatorCore med;
			internal bool started = false;
			protected override void Clean()
			{
				base.Clean();
				panel = null;
				med = null;
				started = false;
				currentIndex = 0;
			}
		}
		void IDistributor.FindRunning(IBehaviorInput input, System.Collections.Generic.Dictionary<int, TreeCore> to)
		{
			if (!(input is SceneInput si)) return;
			var ctx = GetContext<Context>(si);
			// currentIndex already points past the line last talked, so the running node is the
			// child just before it. Nothing is added before the first line, and a duplicate
			// hierarchyId is not added again.
			var index = ctx.currentIndex - 1;
			if (index < 0 || index >= numChildren) return;
			var node = GetChildAt(index);
			if (node != null && !to.ContainsKey(node.hierarchyId))
				to.Add(node.hierarchyId, node);
		}
	}
	/// <summary>
	/// 发言面板的 发言内容 声音可以配置一个 --只是个剧情包
	/// </summary>
	public sealed class ScenePlot_PanelContent : SceneActBase
	{ 
        /// <summary>
        /// These fields describe one spoken line. ScenePlot_Panel reads duration, interval and
        /// heroId for timing and filtering, and ToLua packs the rest.
        /// </summary>
        public int langKey;
        public string audio;
        public float duration;
        public float interval;
        public int size;
        public UnityEngine.Color color;
        public bool host; //发言面板主角的
        public int npcId;
        public bool left;
        public int heroId;
        protected override void OnStart(SceneInput input, SceneOutput output)
		{
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.RUNING;
		}

		/// <summary>
		/// Nothing in this class moves the status off RUNING, so when run on its own the node keeps
		/// returning Running.
		/// </summary>
		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<DefaultContext>(input);
			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
		}

		//生成lua数据
		public XLua.LuaTable ToLua()
		{
			var tb = LuaManager.NewTable();
			tb.Set("langKey", langKey);
			tb.Set("size", size);
			tb.Set("color", color);
			// The table carries either host or npcId, never both. left is set only when true, and
			// audio only when non-empty.
			if (host)
			{
				tb.Set("host", true);
			}
			else
			{
				tb.Set("npcId", npcId);
			}
			if(left) tb.Set("left", left);
			if (!string.IsNullOrEmpty(audio))
			{
				tb.Set("audio", audio);
			}
			return tb;
		}
	}
}
