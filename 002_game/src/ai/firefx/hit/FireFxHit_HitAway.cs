/*
 * Builds a knock-away hit on the current target. It first sums a hit power, then gives up if the
 * target cannot be sent flying or resists that power. Otherwise it fills the shared output.hitInfo
 * with the attacker, tween, stun and push distance. Status is marked complete before any check, so
 * the node succeeds whether or not the hit was written.
 */
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.entity;
using pure.utils.tween;
using pure.utils.timeScale;
using game.ai.entity.handler.dnf;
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
	public sealed class FireFxHit_HitAway:FirefxAction
	{
		public float duration;
		
		public EaseType easeType;
		
		public float distance;
		
		public int maxAngles;
		
		public BuffPropertySource powerSource;
		
		public int power;
		
		public int collideBuffId;
		
		public float stun;

		public BuffPropertySource distanceSource;
		
		/// <summary>
		/// A target qualifies only if it has data, can be hit flying, has anti-hit no greater than
		/// p, is active, and is in none of the Dead, Execute or InActivate modes.
		/// </summary>
		private static bool is_hittable(IModelEntity en,float p)
		{
			if (en==null)
			{
				return false;
			}
			var aux=en.data;
			if (aux==null)
			{
				return false;
			}
			if (!(aux.canHitFly)||en.antiHit.Get()>p)
			{
				return false;
			}
			if (!en.active)
			{
				return false;
			}
			if (!(en.mode!=ActionMode.Dead&&en.mode!=ActionMode.Execute)||en.mode==ActionMode.InActivate)
			{
				return false;
			}
			return true;
		}
		
		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			var context=GetContext<DefaultContext>(input);
			context.status=CompStatus.COMPLETE;
			var target=input.currentTarget;
			
			// Power is the sum of the chosen sources plus output.hitPowerAdded; e.g. Self with
			// power 5, Buff with HitPower 3, and 2 already added gives 10.
			float p=0;
			if ((powerSource&BuffPropertySource.Self)!=0)
			{
				p+=power;
			}
			if ((powerSource&BuffPropertySource.Buff)!=0)
			{
				p+=input.fxSource.getBuffProperty((int)BuffProperty.HitPower);
			}
			p+=output.hitPowerAdded;
			
			if (!is_hittable(target,p))
			{
				return;
			}
			// The buff multiplier is added to 1, so a PushDistanceMul of 0.5 turns a distance of 4
			// into 6.
			float d=distance;
			if ((distanceSource&BuffPropertySource.Buff)!=0)
			{
				d*=1f+input.fxSource.getBuffProperty((int)BuffProperty.PushDistanceMul);
			}
			// Reuses a hitInfo already placed on output by earlier nodes, and creates one only
			// when none is there.
			var hit_info=output.hitInfo??new HitInfo();
			output.hitInfo=hit_info
				.SetAttacker(input.host)
				.SetSelf(target)
				.SetTween(duration,easeType)
				.SetSource(HitSource.Hit|HitSource.Move|HitSource.Fly)
				.SetStun(stun,stun)
				.SetPush(d,collideBuffId)
				;
		}
		
		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return GetContext<DefaultContext>(input).status==CompStatus.COMPLETE?BehaviorStatus.Success:BehaviorStatus.Failure;
		}
	}
}
