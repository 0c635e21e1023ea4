/*
 * Scene act that opens a host panel, loads a prefab, mounts it under the panel, plays its effect
 * or animation, and waits duration seconds of the host entity's time before succeeding. OnStart
 * only opens the panel and creates the coroutine; OnUpdate advances it one step per tick while the
 * status is RUNING. The context owns the panel and the pooled instance, and its Clean hides the
 * panel and returns the instance to the pool.
 */
using System.Collections;
using game.ai.entity;
using game.mediator;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
	/// <summary>
	///  播放UI 特效 并倒计时 再隐藏 --会使用专门的面板
	/// </summary>
	public sealed class SceneAct_UIEffect: SceneActBase
	{
        public string prefab; // prefab 分离
		//持续时间
        public float duration;
        //宿主面板
        public string panel;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.status = CompStatus.RUNING;
            ctx.entity = input.host;
            var pn = string.IsNullOrEmpty(panel) ? "EmptyPanel_Main" : panel;
            ctx.mediator = PanelManager.Open(pn);
            ctx.process = process(ctx);
        }

		private IEnumerator process(Context ctx)
		{
			// An empty prefab completes at once, leaving the opened panel in the context for Clean
			// to hide.
			if (string.IsNullOrEmpty(prefab))
			{
				ctx.status = CompStatus.COMPLETE;
				yield break;
			}

			// 给一个加载器用于下面的载入
			var loader = new PrefabLoader();
			if (!PrefabLoader.ParseFile(prefab, out _))
			{
				yield return null;
			}
			var it = loader.Load(prefab);
			while (it.MoveNext())
			{
				yield return null;
			}

			if (!loader.prefab)
			{
				ctx.status = CompStatus.COMPLETE;
				yield break;
			}
			while (!ctx.mediator.active) yield return null;
			
			// 挂载面板并播
			ctx.instance = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);
			ctx.instance.transform.SetParent(ctx.mediator.transform, false);
			GameObjectUtils.SetActive(ctx.instance, true); //显示
			if (!try_play_fx(ctx.instance)) // 播放特效 没有则播放动画
				try_play_animation(ctx.instance);
			// 计时
			var now = ctx.entity.time.time;
			// Compares elapsed entity time against duration. For example, with duration 2 and a
			// start time of 10, the loop ends on the first tick where the time passes 12.
			while (true)
			{
				if (ctx.entity.time.time - now > duration)
					break;
				yield return null;
			}
			ctx.status = CompStatus.COMPLETE;
		}
		
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			if (ctx.status == CompStatus.RUNING)
			{
				if (ctx.process != null)
				{
					// MoveNext returns false once the coroutine has finished, including after its
					// early exits, so the status is set to COMPLETE here as well.
					if (!ctx.process.MoveNext())
					{
						ctx.process = null;
						ctx.status = CompStatus.COMPLETE;
					}
				}
			}
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
		}
		
		private static bool try_play_fx(GameObject o)
		{
			var fx = o.GetComponent<FxBulletPrefab_Dll>();
			if(fx) fx.Play();
			// Unity's object-to-bool conversion is true only when the component exists, which
			// makes try_play_animation the fallback.
			return fx;
		}

		private static void try_play_animation(GameObject o)
		{
			var animation = o.GetComponent<Animation>();
			if (animation)
			{
				animation.Rewind();
				animation.Play(PlayMode.StopAll);
			}
		}
        // 上下文重载
        private class Context : BTContext
        {
            internal MediatorCore mediator;
			internal IEnumerator process;
			internal GameObject instance;
			internal IModelEntity entity;
			private void clear()
			{
				process = null;
				if (mediator != null)
				{
					mediator.Hide();
					mediator = null;
				}
				if (instance)
				{
					GameObjectPool.Back(instance);
					instance = null;
				}
			}
			protected override void Clean()
			{
				base.Clean();
				clear();
			}
        }
	}
}
