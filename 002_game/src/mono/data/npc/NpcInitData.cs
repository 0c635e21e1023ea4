/*
 * Serializable initial switches and values for an NPC entity. NpcInstance_Dll.Make passes them to
 * the entity's Aux_Npc. Movement flags, push and hit behaviour, action mode and hit mode default
 * as shown.
 */
using System;
using pure.refactor.attributes;
using UnityEngine;

namespace game.mono.data.npc{
[Serializable]
public class NpcInitData{
	public bool visible     = true;
	public bool interactive = true;
	public bool useOcclusion;
	public bool useGravity = true;

	public bool   useGeometry     = true;
	public bool   useCollide      = true;
	public bool   focusable       = true;
	public bool   saveRecord      = false;
	public bool   showBloodFly    = true;
	public int    navLayer;
	public float  dieAwayPossibility = 0.5f;
	public bool   canPush;
	public bool   canHitFly;
	[EnumDescriptor] public ActionMode mode = ActionMode.Idle;
	public int                         antiHit;
	public float                       backRecoverHp = 0;

	public HitMode hitMode = HitMode.Hit | HitMode.Fly;
}
}
