/*
 * Scene node that fires a bullet effect again and again at an offset from its host. Each time
 * input.now passes the context's due time, OnUpdate calls play_fx. play_fx counts shots against
 * loops and skips a shot while the host is still within distance of the last fire point. It hands
 * each shot to a Runner, which joins the main-thread ticker, takes the loaded prefab from the
 * pool, plays it and returns it once its duration has passed.
 */
using System.Collections;
using dl.sequence.scene;
using game.ai.scenetree;
using game.manager;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.ticker;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.mathTools;
using UnityEngine;

namespace dl.ai.scene
{
	[Tree("scene:playOffsetBullet")]
	public sealed class SceneAct_PlayOffsetBullet : SceneActBase, IObjectCollection<GameObject> 
	{
		/// <summary>
		/// Per-run state: how many shots have fired, the earliest time of the next one, and where
		/// the last one was placed.
		/// </summary>
		private class Context : BTContext
		{
			internal		int				currentLoop;
			internal		double			dueTime;
			internal	Vector3	firePosition;
			
			protected override void Clean()
			{
				base.Clean();
				currentLoop		= 0;
				dueTime			= 0;
				firePosition	= Vector3.zero;
			}
		}
		public		string	prefab;
		public		float	interval;
		public		float	duration;
		public		int		loops;
		public		float	distance;

		public Vector3		offset;
		
		protected override void OnStart(SceneInput input, SceneOutput output)
		{
			var ctx			= GetContext<Context>(input);
			// In quick mode the node finishes at once without firing.
			if ( input.mode == ProcessMode.Quick )
			{
				ctx.status	= CompStatus.COMPLETE;
				return;
			}
			ctx.status		= CompStatus.RUNING;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			// If quick mode is seen while running, the node completes without firing any more
			// shots.
			if (ctx.status == CompStatus.RUNING && input.mode == ProcessMode.Quick)
			{
				ctx.status	= CompStatus.COMPLETE;
			}
			
			else if (ctx.status == CompStatus.RUNING && input.now > ctx.dueTime)
			{
				play_fx(input, ctx);
			}

			if ( ctx.status == CompStatus.COMPLETE )
				return BehaviorStatus.Success;
			
			return BehaviorStatus.Running;
		}

		private void play_fx(SceneInput input, Context ctx)
		{
			// With loops of -1 the count never stops firing. Once the count is used up, the node
			// completes and returns Success.
			if ( ctx.currentLoop < loops || loops == -1 )
			{
				var host = input.host;
				
				// The distances are compared squared. With distance 3 the threshold is 9, so a
				// host 2 units from the last fire point (4) skips the shot; dueTime is unchanged,
				// so it tries again on the next update.
				var dis = (host.position - ctx.firePosition).sqrMagnitude;
				if ( dis < distance.Sqr() )
				{
					return;
				}
				
				// offset.y is used as world z: with offset (1, 2, 0) and the host at the origin,
				// the shot fires at (1, 0, 2).
				ctx.firePosition = host.position + new Vector3(offset.x, 0, offset.y);
				ctx.currentLoop++;
				// With interval 0.5 and now 10, the next shot can come after 10.5.
				ctx.dueTime		= input.now + interval;
				
				new Runner(prefab, ctx.firePosition, host.orientation, duration).SetSourceKey(input.root.treeSourceKey).Start();
				ctx.status = CompStatus.RUNING;
				return;
			}

			ctx.status = CompStatus.COMPLETE;
		}

		void IObjectCollection<GameObject>.Request(ObjectCollectionContext<GameObject> ctx)
		{
		}

		class Runner : ITicker
		{
			private		readonly	string	_asset;
			private		string				_sourceKey;
			private		GameObject			_instance;
			private		readonly	float	_due;
			private		Vector3				_position;
			private		Vector3				_euler;

			private		IEnumerator			_process;
			
			internal Runner(string asset, Vector3 pos, float orient, float duration)
			{
				_asset		= asset;
				_position	= pos;
				_euler		= new Vector3(0, orient, 0);
				// _due uses unscaled time, not the tree's input.now clock, so the effect's life is
				// timed apart from the shot schedule.
				_due		= SystemTime.unityUnScaleTime + duration;
			}

			internal Runner	SetSourceKey(string val)
			{
				_sourceKey	= val;
				return this;
			}

			internal void Start()
			{
				EntityManager.mainThread.Add(this);
				_process	= load_process();
			}

			IEnumerator load_process()
			{
				var loader = new PrefabLoader();
                var e = loader.Load(_asset, AssetLife.Scene);
                while (e.MoveNext())
                    yield return null;

                if ( !loader.prefab )
                {
	                GlobalLogger.Error($"{_sourceKey}. prefab {_asset} lost");
	                yield break;
                }
                
                var go = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);
                GameObjectUtils.SetActive(go, true);
                
                go.transform.position 		= _position;
                go.transform.eulerAngles	= _euler;

                var fx = go.GetComponent<FxBulletPrefab_Dll>();
                if (fx)
	                fx.Play();

                _instance		= go;
			}

			void ITicker.Tick(double now)
			{
				// Each tick first steps the load. The runner leaves the ticker only after loading
				// has ended and unscaled time has passed _due. If the prefab was lost, _instance
				// stays unset and nothing goes back to the pool.
				if (_process != null && !_process.MoveNext())
					_process = null;
				if (_process != null || !(SystemTime.unityUnScaleTime > _due))
					return;
				EntityManager.mainThread.Remove(this);
				if ( !_instance )
					return;
				GameObjectPool.Back(_instance);
			}
		}
	}
	
}
