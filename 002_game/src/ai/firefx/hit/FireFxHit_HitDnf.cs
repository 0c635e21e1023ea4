/*
 * Builds a ground or air launch hit whose knockback depends on how far the hit power exceeds the
 * target's physical weight. get_power sums the power sources from the ground settings, and
 * get_powerlength turns that into a surplus or -1. OnStart writes output.hitInfo for any non-null
 * target, but adds movement only when the surplus is positive. The velocity points along the
 * chosen PunchPower angle, rotated to the host's facing.
 */
using pure.behavior;
using pure.database.structure.tree;
using System;
using UnityEngine;
using game.ai.entity.handler.dnf;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.entity;
using pure.utils.tween;
using pure.utils.timeScale;
using pure.utils.mathTools;
using game.ai.machine.vo;
using game.mono.range;
using pure.utils.memory;
using game.mono;
using game.mono.data;
using pure.stateMachine;
using pure.database.structure;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_HitDnf:FirefxAction
	{
		public BuffPropertySource powerSource;
		
		public PunchPower ground;
		
		public PunchPower air;
		
		public bool fly;
		
		public int collideBuffId;
		
		public int maxAngles;
		
		/// <summary>
		/// 有时候不想让受击者中断受击动作（如bigbomb技能受击），设此变量提供保底值
		/// </summary>
		public float ignoreAnimInterval;
		
		/// <summary>
		/// Returns -1 in any of these cases: the target is missing, inactive, dead, executing or
		/// inactivated; it has no data; its anti-hit resists p; it lacks canHitFly or canPush as
		/// the fly flag requires; or it weighs more than p. Otherwise it returns the surplus, p
		/// minus the weight.
		/// </summary>
		private float get_powerlength(IModelEntity target,float p)
		{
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
			if (target.antiHit.Get()>p)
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
			var physic=target.physic;
			if (physic.weight>p)
			{
				return -1;
			}
			return p-physic.weight;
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
		
		protected override void OnStart (FireFxInput input,FireFxOutput output)
		{
			var context=GetContext<DefaultContext>(input);
			var target=input.currentTarget;
			context.status=CompStatus.COMPLETE;
			if (target==null)
			{
				return;
			}
			// Only the ground settings feed the power, even when the target is airborne.
			float p=get_power(input,output,ground);
			float ln=get_powerlength(target,p);
			
			// E.g. p 12 against weight 4 gives a surplus of 8, which a ground maxPower of 5 caps
			// to 5.
			ln=Math.Min(ln,ground.maxPower);
			
			var hit_info=output.hitInfo??new HitInfo();
			output.hitInfo=hit_info
				.SetInfoType(HitInfoType.Dnf)
				.SetAttacker(input.host)
				.SetSelf(target)
				.SetStun(1,1)
				.SetPush(0,collideBuffId)
				;
			
			var source=HitSource.Hit;
			// Airborne targets take their angle and speed from the air settings; grounded targets
			// scale the ground angle by the capped surplus.
			var pp=target.hitCollection.onAir?air:ground;
			hit_info.power=pp;
			if (ln>0)
			{
				source|=HitSource.Move;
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
				if (fly)
				{
					source|=HitSource.Fly;
				}
			}
			hit_info.SetSource(source);
		}
		
		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return GetContext<DefaultContext>(input).status==CompStatus.COMPLETE?BehaviorStatus.Success:BehaviorStatus.Failure;
		}
	}
}
