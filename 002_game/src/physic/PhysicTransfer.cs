/*
 * Copies game objects into the native agent and bullet records used by NavScene.update_agents, and
 * copies the native results back. Entities and walls fill cpp_agent slots and bullets fill
 * cpp_bullet slots, but only entities and bullets receive results.
 */
using game.ai.entity;
using game.ai.firefx.interfaces;
using pure.physic;
using UnityEngine;
using pure.utils.debug;

namespace game.physic
{
	public static class PhysicTransfer
	{
		/// <summary>
		/// Shared fallback for entities without RVO data; it holds RvoData's default field values.
		/// </summary>
		private static readonly RvoData m_default_rvo = new RvoData();

		/// <summary>
		/// 角色寻路算法数据交换
		/// </summary>
		public static void to_agents(IModelEntity e, ref cpp_agent dst, bool tranlsate, ref Matrix4x4 world_to_local)
		{
			dst.id = e.id;
			dst.triangle = e.triangle;
			dst.radius = e.radius;
			// Entities without a physic component enter the step with weight 0.
			dst.weight = e.physic == null ? 0f : e.physic.collideLevel;
			dst.maxSpeed = e.maxSpeed;
			dst.mode = (short)e.physicStatus;
			
			var pos = e.position;
			// Only the position is converted into scene-local space; velocities are copied as
			// given.
			if (tranlsate) pos = world_to_local.MultiplyPoint(pos);
			
			dst.pos = pos;
			dst.velocity = e.velocity;
			dst.prefVelocity = e.preferVelocity;

			var rvo = e.rvo;
			if (rvo == null) 
			{
				rvo = m_default_rvo;
				
				// The fallback is logged as an error only when the entity's status asks for RVO.
				if (e.physicStatus.useRvo)
				{
					GlobalLogger.Error(string.Format("{0} has not rvo data", e.name));
				}
			}
			
			dst.neighborDistance = rvo.neighborDistance;
			dst.timeHorizon = rvo.timeHorizon;
			dst.timeHorizonObst = rvo.timeHorizonObst;
			dst.obstDistance = rvo.obstDistance;
		}

        /// <summary>
        /// 角色寻路算法数据结果
        /// </summary>
		public static void back_agents(IPhysicScene scene, ref cpp_agent dst, IMovable e)
		{
            e.triangle = dst.triangle;
            e.MoveTo(dst.pos);
			e.velocity = dst.velocity;
		}

		public static void to_bullet(IBullet b, ref cpp_bullet dst)
		{
            dst.id = b.id;
            dst.triangle = b.triangle;
            dst.useGravity = (byte)(b.physicStatus.useGravity ? 1 : 0);
            dst.useCollide = (byte)(b.physicStatus.useCollide ? 1 : 0);
            // Colliding bullets are sent with triangle -1, whatever triangle they held.
            if (dst.useCollide != 0)
            {
                dst.triangle = -1;
            }
            dst.position = b.position;
            dst.prevPosition = b.prevPosition;
		}

        /// <summary>
        /// 子弹寻路算法数据结果
        /// </summary>
        /// <param name="src"></param>
        /// <param name="b"></param>
		public static void back_bullet(ref cpp_bullet src, IBullet b)
		{
            b.triangle = src.triangle;
            // groudPosition takes the prevPosition value that the native step wrote back.
            b.groudPosition = src.prevPosition;
            
            // A stopped bullet keeps its position; only a moving bullet is moved to the native
            // result.
            if (src.stopped == 1)
            {
                b.stopped = true;
            }
            else
            {
                b.MoveTo(src.position);
            }
		}

		public static void to_wall(CollideWall e, ref cpp_agent dst)
		{
			// Entity-hosted walls copy their id, triangle, weight and mode, while
			// GameObject-hosted walls use the transform's instance id and triangle -1. Both kinds
			// get zero velocity and zero RVO ranges, so they enter the step without motion.
			if(e.type == CollideWall.HostType.Entity)
			{
			    dst.id = e.entityId;
			    dst.triangle = e.triangle;
			    dst.weight = e.weight;
			    dst.mode = (short)e.rvo;
			}
			else
			{
			    dst.id = e.componentId;
			    dst.triangle = -1;
			    dst.mode = 0;
			    dst.maxSpeed = 0f;
			}
		    
            dst.radius = e.radius;
		    // CollideWall.position returns the cached position for Entity hosts and the live
		    // transform position for GameObject hosts. It is not converted to scene-local space.
		    dst.pos = e.position;
		    dst.velocity = default(cpp_vector3);
		    dst.prefVelocity = default(cpp_vector3);
		    dst.neighborDistance = 0f;
		    dst.timeHorizon = 0f;
		    dst.timeHorizonObst = 0f;
		    dst.obstDistance = 0f;
		}
	}
}
