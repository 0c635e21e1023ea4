/*
 * Builds a pull hit that draws the current target toward a point on the host-to-target line, at a
 * random distance from the host. Power is summed from the chosen sources, and the target must be
 * pushable and must not resist that power. The pull length written into output.hitInfo is how far
 * the target must travel to reach that point. Status is complete before the checks, so the node
 * succeeds either way.
 */
using UnityEngine;
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.entity;
using game.mono.data;
using pure.utils.tween;
using pure.utils.timeScale;
using pure.utils.mathTools;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_HitPull:FirefxAction
	{
		public float duration;
		
		public TimeScaleType durationScaleType;
		
		public EaseType ease;
		
		public Vector2 range;
		
		public BuffPropertySource powerSource;
		
		public int power;
		
		public int collideBuffId;
		
		public float stun;
		
		/// <summary>
		/// A target qualifies only if it has data, can be pushed, has anti-hit no greater than p,
		/// is active, and is not Dead, Execute or InActivate.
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
			
			if (!is_hittable(target,p))
			{
				return ;
			}
			// nextRandom picks a distance within range; e.g. range (2,4) with 0.5 gives 3.
			var r=Mathf.Lerp(range.x,range.y,input.host.nextRandom);
			
			//原本距离
			Vector3 target_host_velocity=target.position-input.host.position;
			Vector3 target_pos=input.host.position+target_host_velocity.normalized*r;
			
			//使用更正后的值
			r=(target.position-target_pos).magnitude;
			var info=output.hitInfo??new HitInfo();
			output.hitInfo=info
				.SetAttacker(input.host)
				.SetSelf(target)
				.SetTween(duration,ease)
				.SetSource(HitSource.Hit|HitSource.Move)
				.SetStun(stun,stun)
				.SetPull(r,collideBuffId)
				;
		}
		
		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return GetContext<DefaultContext>(input).status==CompStatus.COMPLETE?BehaviorStatus.Success:BehaviorStatus.Failure;
		}
	}
}
