/*
 * Inspector data for an NPC that also requires a CapsuleCollider and PhysicData_Dll; relation
 * flags default to Ally.
 */
using game.ai.entity;
using pure.refactor.attributes;
using UnityEngine;


namespace game.mono.data.npc {
    [RequireComponent(typeof(CapsuleCollider),typeof(PhysicData_Dll))]
    public abstract class NpcData_Dll :MonoBehaviour {
		public int npcId = -1;
		[EnumFlag]
		public Relation relation = Relation.Ally;
		public NpcLabel[] labels = new NpcLabel[0];
	}
}
