/*
 * Searches for targets around the bullet and passes any it finds to the input's target list. With
 * once set, a single search runs in OnStart and settles success or failure at once. Otherwise
 * OnUpdate repeats the search each time more than interval has passed, until a new target appears.
 */
using game.ai.entity;
using game.ai.firefx.interfaces;
using game.ai.firefx.input;
using game.mono.range;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.firefx.bullet
{
	/// <summary>
	/// 搜索target
	/// </summary>
	public sealed class BulletCon_SearchTarget : BulletAction
	{
		public SightData sightData;
		public Relation mode;
		public bool isExecute;
		public bool once;
		public float interval;
		
		
		private class Context:BTContext
		{
			internal double prevTime;
		}

		protected override void OnStart(BulletInput input, BulletOutput output)
		{
			var ctx = GetContext<Context>(input);
			if (once)
			{
				check(input,ctx);
			}
			else
			{
				// Setting prevTime to 0 lets the first update search as soon as now exceeds
				// interval.
				ctx.prevTime = 0;
				ctx.status = CompStatus.RUNING;
			}
		}

		void check(BulletInput input,IBTContext ctx)
		{
			using (var symbol = new RecycleListVO<IModelEntity>())
			{
				var results=symbol.list;
				var bullet=input.bullet;
				// The found list goes through CheckHitProof with the bullet's area, then
				// CheckDodge, before AddToTargets records it. DestroyBullet is called with the
				// sight data on every search, whether or not anything was found.
				input.SearchTarget(bullet.position, bullet.orientation, sightData, mode, isExecute,results);
			
				//碰撞检测
				var area = new HitSearchArea
				{
					position = bullet.position,
					orient = bullet.orientation,
					sight = sightData
				};
				input.CheckHitProof( results, mode, area);
			
			
				//闪避検査
				input.CheckDodge(results, mode);
			
				input.AddToTargets(results);
			
			
				input.DestroyBullet(sightData);
				// Any new target ends with COMPLETE (success); with none, once gives FAILURE
				// (failure), otherwise searching goes on.
				ctx.status= input.newTargets.Count>0 ? CompStatus.COMPLETE:(once?CompStatus.FAILURE:CompStatus.RUNING); 
			}
			
		}

		protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
		{
			var ctx = GetContext<Context>(input);
			if (ctx.status == CompStatus.RUNING)
			{
				// Uses the unscaled input.now, so the interval ignores the bullet's time scale.
				if (input.now - ctx.prevTime > interval)
				{
					ctx.prevTime = input.now;
					check(input, ctx);
				}

			}
			// COMPLETE maps to Success, RUNING to Running, anything else to Failure.
			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : ctx.status==CompStatus.RUNING? BehaviorStatus.Running : BehaviorStatus.Failure;
		}
	}
}
