/*
 * Scene node that opens a UI panel, places a pooled prefab under it and loops a Spine animation on
 * it. OnStart opens the panel and creates the process coroutine, and OnUpdate steps it while the
 * status is RUNING. The node completes if prefab is empty or fails to load, if duration has
 * passed, or when animationCompelete has counted loopTime completions. Context.Clean hides the
 * panel and returns the instance to the pool.
 */
using pure.utils.debug;
using game.mediator;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.memory;
using Spine;
using Spine.Unity;
using System.Collections;
using game.ai.scenetree;
using UnityEngine;

namespace dl.ai.scene
{
	[Tree("scene:playSkeletonAnimation")]
	public sealed class SceneAct_PlaySkeletonAnimation : SceneActBase, IObjectCollection<GameObject>
	{
		private class Context : BTContext
		{
			internal  MediatorCore mediator;
			internal IEnumerator              process;
			internal GameObject            instance;
            
			private void clear()
			{
				process = null;
				if (mediator != null)
				{
					mediator.Hide();
					mediator = null;
				}

				if (!instance)
					return;
				GameObjectPool.Back(instance);
				instance = null;
			}

			protected override void Clean()
			{
				base.Clean();
				clear();
			}
		}
		public	string	prefab;
		public	float	duration;
		//UI面板名称
		public string panel;
		public int loopTime;
		public string animName;//动画名称
		private SkeletonGraphic _sg;
		
		/// <summary>
		/// context, _sg and _loopTime belong to the node, not to a context; animationCompelete
		/// writes completion into the context most recently started.
		/// </summary>
		private Context context;
		
		protected override void OnStart(SceneInput input, SceneOutput output)
		{
			context         = GetContext<Context>(input);
			context.status  = CompStatus.RUNING;
            // An empty panel name falls back to "EmptyPanel_Main".
            var prefabName = string.IsNullOrEmpty(panel) ? "EmptyPanel_Main" : panel;
			context.mediator         = PanelManager.Open(prefabName);
			context.process = process(context);
		}
        
		private IEnumerator process(Context ctx)
		{
			if (string.IsNullOrEmpty(prefab))
			{
				ctx.status = CompStatus.COMPLETE;
				yield break;
			}
			
            var loader = new PrefabLoader();
            // If ParseFile returns false, the coroutine waits one frame and then loads anyway.
            if (!PrefabLoader.ParseFile(prefab, out _))
                 yield return null;
            
            var e = loader.Load(prefab, AssetLife.Scene);
            while (e.MoveNext())
                yield return null;
            if (!loader.prefab)
            {
	            ctx.status = CompStatus.COMPLETE;
	            yield break;
            }
                
            // The instance is parented only once the opened panel is active; SetParent with false
            // keeps the prefab's local transform relative to the panel.
            while (!ctx.mediator.active)
	            yield return null;
            
            var go = ctx.instance = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);
			go.transform.SetParent(ctx.mediator.transform,false);
            GameObjectUtils.SetActive(go, true);
            // 播机关通用动画
            try_play_animation(ctx.instance);
            // When duration is 0 or less, the coroutine ends here and only the loop count in
            // animationCompelete can complete the node.
            if (duration > 0)
            {
	            var now = SystemTime.GetTime();
	            // With duration 2, frames are yielded until more than 2 has passed on
	            // SystemTime.GetTime; then the animation track is cleared.
	            while (SystemTime.GetTime() - now <= duration)
		            yield return null;
	            if (_sg)
	            {
		            _sg.AnimationState.Complete -= animationCompelete;
		            _sg.AnimationState.SetEmptyAnimation(0, 0);
	            }
	            ctx.status = CompStatus.COMPLETE;
            }
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			// The coroutine advances only while the status is RUNING, so it stops once the node
			// completes.
			if (ctx.status == CompStatus.RUNING && ctx.process != null && !ctx.process.MoveNext())
				ctx.process = null;
            if (ctx.status == CompStatus.COMPLETE)
				return BehaviorStatus.Success;
			return BehaviorStatus.Running;
		}


		private int _loopTime;
		//动画播放完成回调方法
		private void animationCompelete(TrackEntry track)
		{
			_loopTime++;
			// With loopTime 3, the third Complete event resets the counter, clears the track using
			// its mix duration and completes the node. A loopTime of 0 or less completes on the
			// first event.
			if (_loopTime >= loopTime)
			{
				_loopTime = 0;
				_sg.AnimationState.Complete -= animationCompelete;
				_sg.AnimationState.SetEmptyAnimation(track.TrackIndex, track.MixDuration);
				context.status = CompStatus.COMPLETE;
			}
		}

		private void try_play_animation(GameObject o)
		{
			// The SkeletonGraphic of the current instance is used for this run of the node.
			if (_sg)
				_sg.AnimationState.Complete -= animationCompelete;
			_sg = o.GetComponent<SkeletonGraphic>();
			if (!_sg)
				return;
			_loopTime = 0;
			_sg.AnimationState.Complete += animationCompelete;
			_sg.AnimationState.SetAnimation(0, animName, true);
		}

		void IObjectCollection<GameObject>.Request(ObjectCollectionContext<GameObject> ctx)
		{
			// Hands the prefab to the collection callback, or records an error when it cannot be
			// read as a scene asset.
			var o = AssetUtils.Read<GameObject>(prefab, AssetLife.Scene);
			if (o)
			{
				ctx.callback(o);
			}
			else
			{
				ctx.AppendError($"{GetType()} Prefab 丢失");
			}
		}
	}
}
