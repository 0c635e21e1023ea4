/*
 * Sweeps a search sector around the host over time. Each tick advances the sector's angle by speed
 * times the scaled time delta, searches that sector and adds the hits to input's targets. OnStart
 * seeds the per-run Context with the start angle, clock and radius. OnUpdate keeps running until
 * total time passes duration or, when stopAsHit is set, a target is found.
 */
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.entity;
using pure.utils.timeScale;
using game.mono.range;
using pure.utils.memory;
using game.mono;
using pure.stateMachine;
using pure.database.structure;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_ScreenTargetRotate:FirefxAction
	{
		public BuffPropertySource rangeSource;
		
		public SightData sight;
		
		public Relation mode;
		
		public bool isExecute;
		
		public float duration;
		
		public TimeScaleType timeScaleType;
		
		public float start;
		
		public float angle;
		
		public float radius;
		
		public bool stopAsHit;
		
		
		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			var ctx=GetContext<Context>(input);
			// The clamp keeps angle/duration finite; it writes the node's own field, so the
			// clamped value persists.
			if (duration<0.01f)
			{
				duration=0.01f;
			}
			ctx.status=CompStatus.RUNING;
			ctx.angle=start;
			ctx.prevTime=input.now;
			ctx.totalPass=0;
			float r=radius;
			if ((rangeSource&BuffPropertySource.Buff)!=0)
			{
				r*=input.ctrl.fireRangeMul;
			}
			ctx.radius=r;
			// E.g. an angle of 180 over a duration of 0.5 gives a speed of 360 per unit of passed
			// time.
			ctx.speed=angle/duration;
		}

		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			var ctx=GetContext<Context>(input);
			if (ctx.status==CompStatus.RUNING)
			{
				var source = input.GetTimeScale();
				float delta;
				// CalcTime updates prevTime and totalPass by reference and returns the elapsed
				// delta under timeScaleType.
				source.CalcTime(input.now,timeScaleType,ref ctx.prevTime,ref ctx.totalPass,out delta);
				var td=sight;
				td.radius=ctx.radius;
				var ang=ctx.angle+ctx.speed*delta;
				ctx.angle=ang;
				search_target(input,ang,td);
				if (input.newTargets.Count>0&&stopAsHit)
				{
					ctx.status=CompStatus.COMPLETE;
				}
				if (ctx.totalPass>duration)
				{
					ctx.status=CompStatus.COMPLETE;
				}
			}
			return GetContext<Context>(input).status==CompStatus.COMPLETE?BehaviorStatus.Success:BehaviorStatus.Running;
		}

		private void search_target(FireFxInput input,float offset,SightData sd)
		{
			using (RecycleListVO<IModelEntity> _=default(RecycleListVO<IModelEntity>))
			{
				var host=input.host;
				var list=_.list;
				
				// The search uses the buff-scaled radius in sd, while the hit-proof area carries
				// the unscaled sight field.
				input.SearchTarget(host.position,host.orientation+offset,sd,mode,isExecute,list);
				var area=new HitSearchArea()
				{
					position=host.position,
					sight=sight,
					orient=host.orientation+offset,
				};
				input.CheckHitProof(list,mode,area);
				input.CheckDodge(list,mode);
				input.AddToTargets(list);
				input.DestroyBullet(sd);
			}
		}
		
		
		
		class Context:BTContext
		{
			internal double prevTime;
			internal double totalPass;
			
			internal float speed;
			internal float angle;
			internal float radius;
		}
	}
}
