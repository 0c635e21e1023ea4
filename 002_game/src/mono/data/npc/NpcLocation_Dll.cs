/*
 * Registers this object's position under npcId with EntityManager on each enable.
 */
using game.ai.entity;
using game.manager;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace game.mono.data.npc{
public abstract class NpcLocation_Dll:MonoBehaviour{
	public int npcId=-1;

	public NpcType npcType;
	public int level;

	protected void OnEnable(){
		EntityManager.RegisterNpcLocation(npcId,transform.position);
	}
}
}
