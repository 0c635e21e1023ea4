/*
 * Picks one random target when the node starts and stores it as the bullet's target, which can be
 * null. It searches from the host's position and facing, not the bullet's, and drops entities
 * whose type flags miss the configured masks.
 */
using System;
using game.ai.entity;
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
	/// Bullet专用
	/// 基于屏幕，
	/// </summary>
	public sealed class BulletCon_ScreenSeekTarget:BulletAction
	{
		public SightData sightData;
		public Relation relation;
		public EntityType entityType;
		public NpcType npcType;
		protected override void OnStart(BulletInput input, BulletOutput output)
		{
			// Status COMPLETE ends this node at once; the target is picked here in OnStart and
			// OnUpdate only reports success.
			GetContext<DefaultContext>(input).status = CompStatus.COMPLETE;

			var fx = input.bullet;
			var target = search_target(input);
			
			fx.target = target;
		}

		protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
		{
			return BehaviorStatus.Success;
		}

		IModelEntity search_target(FireFxInput input)
		{
			using (var symbol = new RecycleListVO<IModelEntity>())
			{
				var host=input.host;
				var results=symbol.list;
				input.SearchTarget(host.position,host.orientation,sightData,relation,false,results);
				
				// Walks backwards so that RemoveAt does not shift entries not yet visited. Every
				// entity must share at least one bit with entityType; NPCs must also share a bit
				// with npcType, while other data kinds skip the NPC test.
				for (int i = results.Count - 1; i >= 0; i--)
				{
					var e = results[i];
					if ((e.entityType & entityType) == 0)
					{
						results.RemoveAt(i);
						continue;
					}

					if (e.data is Aux_Npc npc && (npc.type & npcType) == 0)
					{
						results.RemoveAt(i);
					}
				}

				if (results.Count == 0)
				{
					return null;
				}

				var nextIndex = (int) (input.host.nextRandom * results.Count);
				// The clamp covers nextRandom reaching 1: with 3 results, 1 * 3 gives index 3,
				// which becomes 2.
				nextIndex = Math.Max(0, Math.Min(nextIndex, results.Count - 1));
				return results[nextIndex];
			}
		}
	}
}
