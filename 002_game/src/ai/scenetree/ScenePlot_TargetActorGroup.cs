/*
 * Scene act that attaches one SceneActRunner_Actor for this node to each target it can resolve,
 * then waits for all of them. The context's list holds the attached runners. processNext, pause
 * and resume are forwarded to every entry. on_complete, also called by OnStop, unsubscribes and
 * empties the list. If no target resolves, the node completes in OnStart without subscribing.
 */
using System.Collections.Generic;
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using game.manager;
using game.mono.manager;
using pure.stateMachine.interfaces;

namespace game.ai.scenetree
{
	/// <summary>
	///  主角，NPC 选取是用Id模式而已
	/// </summary>
    public sealed class ScenePlot_TargetActorGroup : SceneActBase
    {
        public TargetObject[] targets; // 多个目标
        public bool lockHost = false;
        /// <summary>
        /// Runs the act on every target; a missing target sets COMPLETE but the loop goes on, and any
        /// runner found overwrites it with RUNNING.
        /// </summary>
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // The list is emptied first so that runners from an earlier start are not counted
            // again.
            ctx.runner.Clear();
            for (var i = 0; i < targets.Length; i++)
            {
                if (!targets[i].TryGet(input.host, out var obj) || !(obj is IModelEntity modeler))
                {
                    ctx.status = CompStatus.COMPLETE;
                    var scene = SceneManager.current.name;
                    GlobalLogger.Error($"No Target find at {scene} {targets[i].mode} {targets[i].id}");
                    continue;
                }
                // Locking is decided per target: only an entity that is the host takes the lock,
                // and only when lockHost is set.
                var locked = modeler.isHost && lockHost;
                var comp = new SceneActRunner_Actor(input.root, this, locked);
                ctx.runner.Add(modeler.Attach<SceneActRunner_Actor>(comp));
                comp.SetPlot(input.plot);
            }
            if(ctx.runner.Count > 0)
            {
                ctx.status = CompStatus.RUNING;
                input.runner.processNext.AddListener(process_next);
            }else ctx.status = CompStatus.COMPLETE;

        }

		void process_next(SceneInput input, SceneOutput output){
			var ctx = GetContext<Context>(input);
			for (var i = 0; i < ctx.runner.Count; i++)
			{
				ctx.runner[i].ProcessNext();
			}
		}

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			if (ctx.status == CompStatus.RUNING)
			{
				// allDone is set true when any runner is still not Done, so on_complete runs only
				// if it stays false through the loop. For example, two runners with only one Done
				// keep the node Running.
				var allDone = false;
				for (var i = 0; i < ctx.runner.Count; i++)
				{
					// In Quick mode every runner is told to QuickComplete and the Done check is
					// skipped, so the node completes on that same tick.
					if (input.mode == ProcessMode.Quick)
					{
						ctx.runner[i].QuickComplete();
					}else if(!ctx.runner[i].Done)
					{
						allDone = true;
					}
				}
				if (!allDone)
				{
					on_complete(input, ctx);
				}
			}
			return ctx.status == CompStatus.RUNING ?  BehaviorStatus.Running : BehaviorStatus.Success;
		}

        protected override void OnPause(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			if (ctx.runner != null)
			{
				for (var i = 0; i < ctx.runner.Count; i++)
				{
					ctx.runner[i].Pause();
				}
			}
        }
		
		protected override void OnResume(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			for (var i = 0; i < ctx.runner.Count; i++)
			{
				ctx.runner[i].Resume();
			}
		}

		private void on_complete(SceneInput input, Context ctx)
		{
			if (input.runner != null) input.runner.processNext.RemoveListener(process_next);
			ctx.status = CompStatus.COMPLETE;
			ctx.runner.Clear();
		}

		protected override void OnStop(SceneInput input, SceneOutput output)
        {
			var ctx = GetContext<Context>(input);
			on_complete(input, ctx);
        }

		// 上下文重载
		private class Context : BTContext
		{
			/// <summary>
			/// Holds the runners returned by Attach, one per resolved target, in targets order,
			/// with unresolved targets left out.
			/// </summary>
			internal readonly List<SceneActRunnerBase> runner = new List<SceneActRunnerBase>(); //运转器
			protected override void Clean()
			{
				base.Clean();
				this.runner.Clear();
			}
		}
	}

}
