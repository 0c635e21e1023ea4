/*
 * Builds a push hit on the current target with a random distance from range, optionally scaled by
 * the buff push multiplier. The target must be pushable, active, alive and not resisting the
 * summed power. If it qualifies, output.hitInfo gets the push and the same distance is stored in
 * output.damageCalc. Status is complete up front, so the node succeeds even if nothing is written.
 */
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.entity;
using pure.utils.tween;
using pure.utils.timeScale;
using game.mono;
using game.mono.data;
using pure.stateMachine;
using pure.database.structure;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_HitPush:FirefxAction
	{
		public float duration;
		
		public TimeScaleType durationScaleType;
		
		public EaseType ease;
		
		public Vector2 range;
		
		public BuffPropertySource powerSource;
		
		public int power;
		
		public int collideBuffId;
		
		public float stun;

		public BuffPropertySource distanceSource;
		
		
		/// <summary>
		/// A target qualifies only if it has data, can be pushed, has anti-hit at most p, is
		/// active, and is not Dead, Execute or InActivate.
		/// </summary>
		private static bool hitable(IModelEntity en,float p)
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
			if (!(aux.canPush)||en.antiHit.Get()>p)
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
		
		protected override void OnStart (FireFxInput input,FireFxOutput output)
		{
			var context=GetContext<DefaultContext>(input);
			context.status=CompStatus.COMPLETE;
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

			var target=input.currentTarget;
			
			if (!hitable(target,p))
			{
				return ;
			}
			var r=Mathf.Lerp(range.x,range.y,input.host.nextRandom);
			// E.g. range (2,4) with random 0.5 gives 3, and a PushDistanceMul of 0.2 makes it 3.6.
			if ((distanceSource&BuffPropertySource.Buff)!=0)
			{
				r*=1+input.fxSource.getBuffProperty((int)BuffProperty.PushDistanceMul);
			}
			var info=output.hitInfo??new HitInfo();
			output.hitInfo=info
				.SetAttacker(input.host)
				.SetSelf(target)
				.SetTween(duration,ease)
				.SetSource(HitSource.Hit|HitSource.Move)
				.SetStun(stun,stun)
				.SetPush(r,collideBuffId)
				;
			// damageCalc is read into a local, its pushDistance is set, and the local is assigned
			// back to output.
			var dmg=output.damageCalc;
			dmg.pushDistance=r;
			output.damageCalc=dmg;
		}
		
		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return GetContext<DefaultContext>(input).status==CompStatus.COMPLETE?BehaviorStatus.Success:BehaviorStatus.Failure;
		}
	}
}
