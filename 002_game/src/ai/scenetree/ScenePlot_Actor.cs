/*
 * Scene act that runs this node on the host (the camera follow target) or on an NPC found by
 * instance id. OnStart wraps the node in a SceneActRunner_Actor, attaches it to the entity, gives
 * it the plot, and subscribes to the runner's processNext event so that next requests are
 * forwarded. OnUpdate polls the attached runner until it is Done. on_complete, also used by
 * OnStop, unsubscribes and drops the runner. Pause and resume are passed straight to the runner.
 */
using pure.behavior;
using game.ai.entity;
using pure.database.structure.tree;
using pure.utils.memory;
using pure.stateMachine.interfaces;
using UnityEngine;
using game.mono.data.npc;
using game.manager;
using pure.utils.debug;

namespace game.ai.scenetree
{
	// 在指定NPC或主角上运行剧情
	public sealed class ScenePlot_Actor : SceneActBase
	{

        /// <summary>
        /// When true, actor is ignored and SceneCenter.followTarget is used; lockHost only has an
        /// effect in that case.
        /// </summary>
        public bool host = false; //是用主角的ID还是NPC的ID
        public int actor = 0;
        public bool lockHost = false;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            IModelEntity modeler;
			var locked = false;
			if (host)//是主角
			{
				modeler = SceneCenter.followTarget as IModelEntity;
				locked = this.lockHost;
            }
            else
            {
                var npcMono = GameObjectUtils.InstanceIdToObject<NpcInstance_Dll>(actor);
                // A missing NPC completes the node without attaching anything. A found NPC with no
                // entity, or a follow target that is not an IModelEntity, throws instead.
                if (!npcMono)
                {
                    ctx.status = CompStatus.COMPLETE;
                    GlobalLogger.Error($"GameObject :instanceId ={actor} not found");
                    return;
                }
                modeler = npcMono.entity;
			}
			if (modeler == null)
				throw new System.Exception($"No entity found at host={host}, actor ={actor}");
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

		/// <summary>
		/// Stopping unsubscribes and forgets the runner without calling anything on the runner
		/// itself.
		/// </summary>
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
		}
	}
}
