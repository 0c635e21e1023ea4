/*
 * Builds a punch hit whose knockback is the hit power left over after the target's effective
 * weight. get_power sums the ground power sources, and get_weight derives the weight from physic
 * weight, anti-hit and the cut-weight buffs. get_powerlength rejects ineligible targets and any
 * surplus under 0.001. Only when a surplus remains does OnStart write output.hitInfo, with a
 * velocity along the chosen PunchPower angle rotated to the host's facing.
 */
using System;
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;
using game.ai.entity.handler.dnf;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.firefx.enums;
using game.ai.entity;
using pure.utils.timeScale;
using pure.utils.mathTools;
using pure.utils.memory;
using game.mono;
using game.mono.data;
using pure.stateMachine;
using pure.database.structure;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_HitPunch:FirefxAction
	{
		public BuffPropertySource powerSource;
		
		public PunchPower ground;
		
		public PunchPower air;
		
		public bool fly;
		
		public int collideBuffId;
		
		/// <summary>
		/// 水平移动时长
		/// </summary>
		public float moveDurationH=0.5f;
		
		public int maxAngles;

		/// <summary>
		/// 有时候不想让受击者中断受击动作（如bigbomb技能受击），设此变量提供保底值
		/// </summary>
		public float ignoreAnimInterval;
		
		/// <summary>
		/// w is compared first, so a weight above the power exits before any target check. A null
		/// target arrives with w of 0 and is caught by the null check. The fly flag decides whether
		/// canHitFly or canPush is required.
		/// </summary>
		private float get_powerlength(IModelEntity target,float p,float w)
		{
			if (w>p)
			{
				return -1;
			}
			if (target==null)
			{
				return -1;
			}
			if (!target.active)
			{
				return -1;
			}
			if (!(target.mode!=ActionMode.Dead&&target.mode!=ActionMode.Execute)||target.mode==ActionMode.InActivate)
			{
				return -1;
			}
			var aux=target.data;
			if (aux==null)
			{
				return -1;
			}
			if (fly)
			{
				if (!(aux.canHitFly))
				{
					return -1;
				}
			}
			else
			{
				if (!(aux.canPush))
				{
					return -1;
				}
			}
			// A surplus under 0.001 counts as no knockback, so a power exactly equal to the weight
			// is rejected.
			var q=p-w;
			if (q<0.001f)
			{
				return -1;
			}
			return q;
		}
		
		private float get_power (FireFxInput input, FireFxOutput output, PunchPower power)
		{
			float p=0;
			if ((powerSource&BuffPropertySource.Self)!=0)
			{
				p+=power.power;
			}
			if ((powerSource&BuffPropertySource.Buff)!=0)
			{
				p+=input.fxSource.getBuffProperty((int)BuffProperty.HitPower);
			}
			p+=output.hitPowerAdded;
			return p;
		}
		
		/// <summary>
		/// Weight is physic weight plus anti-hit, minus the CutWeight buff value. A nonzero
		/// CutWeightTo replaces it outright, and the result never drops below 1.
		/// </summary>
		private static float get_weight(IModelEntity target,FireFxInput input)
		{
			var physic=target.physic;
			float w=physic.weight+target.antiHit.Get();
			var provider=input.fxSource;
			int raise=(int)provider.getBuffProperty((int)BuffProperty.CutWeight);
			if (raise!=0)
			{
				w-=raise;
			}
			raise=(int)provider.getBuffProperty((int)BuffProperty.CutWeightTo);
			if (raise!=0)
			{
				w=raise;
			}
			if (w<1)w=1;
			return w;
		}
		
		protected override void OnStart (FireFxInput input,FireFxOutput output)
		{
			var context=GetContext<DefaultContext>(input);
			
			var target=input.currentTarget;
			// EndFight runs before any eligibility check, so it happens even when the target is
			// null or the punch is rejected.
			output.EndFight(input,target);
			
			context.status=CompStatus.COMPLETE;
			float p=get_power(input,output,ground);
			float w=0;
			// get_weight reads target.physic without a null check, so it is only called with a target.
			if (target!=null)
			{
				w=get_weight(target,input);
			}
			float ln=get_powerlength(target,p,w);
			if (ln<0)
			{
				return;
			}
			// E.g. power 10 against weight 4 gives 6, which a ground maxPower of 5 caps to 5.
			ln=Math.Min(ln,ground.maxPower);
			var hit_info=output.hitInfo??new HitInfo();
			output.hitInfo=hit_info
				.SetInfoType(HitInfoType.Punch)
				.SetAttacker(input.host)
				.SetSelf(target)
				.SetStun(1,1)
				.SetPush(0,collideBuffId)
				;
			
			var source=HitSource.Hit;
			source|=HitSource.Move;
			if (fly)
			{
				source|=HitSource.Fly;
			}
			// Airborne targets take the air angle and min(air.power, air.maxPower) as speed,
			// ignoring the surplus. Grounded targets scale the ground angle by the capped surplus.
			var pp=target.hitCollection.onAir?air:ground;
			hit_info.power=pp;
			var v=new Vector3(0,pp.angle.y,pp.angle.x).normalized;
			if (target.hitCollection.onAir)
			{
				v*=Math.Min(pp.power,pp.maxPower);
			}
			else
			{
				v*=ln;
			}
			v=v.Rotate(input.host.orientation);
			hit_info.velocity=v;
			hit_info.ignoreAnimInterval=ignoreAnimInterval;
			hit_info.SetSource(source);
		}
		
		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return GetContext<DefaultContext>(input).status==CompStatus.COMPLETE?BehaviorStatus.Success:BehaviorStatus.Failure;
		}
	}
}
