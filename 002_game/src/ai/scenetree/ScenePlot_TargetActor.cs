/*
 * Scene act like ScenePlot_Actor, but it chooses its entity through a TargetObject resolved
 * against the host. OnStart attaches a SceneActRunner_Actor for this node, gives it the plot and
 * subscribes to processNext. OnUpdate polls until the runner is Done, or completes at once if the
 * runner reference is gone. on_complete, also used by OnStop, unsubscribes and clears the runner,
 * and the context's Clean clears it again.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using game.manager;
using game.mono.manager;
using pure.stateMachine.interfaces;

namespace game.ai.scenetree
{
	// 选取目标Actor运行剧情
	public sealed class ScenePlot_TargetActor : SceneActBase
	{
		public TargetObject target;

        public bool lockHost = false;
        protected override void OnStart(SceneInput input, SceneOutput output)
		{
            var ctx = GetContext<Context>(input);
			// A target that cannot be found, or that is not an IModelEntity, logs an error and
			// completes without attaching a runner.
			if (!target.TryGet(input.host, out var obj) || !(obj is IModelEntity modeler))
			{
				ctx.status = CompStatus.COMPLETE;
				GlobalLogger.Error($"No Target find at {target.mode} {target.id}");
				return;
			}
			// The input lock is taken only when the resolved entity is the host and lockHost is
			// set; for any other target, lockHost has no effect.
			var locked = modeler.isHost && lockHost;
			var comp = new SceneActRunner_Actor(input.root, this, locked);
			ctx.runner = modeler.Attach<SceneActRunner_Actor>(comp);
			ctx.runner.SetPlot(input.plot);
			ctx.status = CompStatus.RUNING; 
			input.runner.processNext.AddListener(process_next);
        }

		void process_next(SceneInput input, SceneOutput output){
			var ctx = GetContext<Context>(input);
			if (ctx.runner != null)
				ctx.runner.ProcessNext();
		}

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			if (ctx.status == CompStatus.RUNING)
			{
				SceneActRunnerBase comp = ctx.runner;
				if (comp != null)
				{
					// QuickComplete is called before the Done check, so the node can finish on the
					// same tick.
					if (input.mode == ProcessMode.Quick) //立即执行三种参数到位
					{
						comp.QuickComplete();
					}
					if (comp.Done)
					{
						on_complete(input, ctx);
					}
				} else  // 如果这个actor 被外部调用打断移除了 则判定结束
				{
					ctx.status = CompStatus.COMPLETE;
				}
			}
			return ctx.status == CompStatus.RUNING ?  BehaviorStatus.Running : BehaviorStatus.Success;
		}

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.runner != null) 	
				ctx.runner.Pause();
        }

		private void on_complete(SceneInput input, Context ctx)
		{
			if (input.runner != null) input.runner.processNext.RemoveListener(process_next);
			ctx.status = CompStatus.COMPLETE;
			ctx.runner = null;
		}

		protected override void OnStop(SceneInput input, SceneOutput output)
        {
			var ctx = GetContext<Context>(input);
			on_complete(input, ctx);
        }
		protected override void OnResume(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			if (ctx.runner != null)
				ctx.runner.Resume();
		}

		// 上下文重载
		private class Context : BTContext
		{
			internal SceneActRunnerBase runner; //运转器
			protected override void Clean()
			{
				base.Clean();
				this.runner = null;
			}
		}
	}
}
