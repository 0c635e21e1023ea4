/*
 * Keeps a static registry of NPC groups by groupKey so other code can find a group by key. Each
 * group registers at scene start, but only with a non-empty key, at least one npc, and a key not
 * already taken. Failures are logged instead. Entries leave the registry on destroy or when
 * EntityManager's clear callback fires. location gives a centre point for the group.
 */
using System.Collections.Generic;
using game.manager;
using game.mono.mono;
using game.ui;
using pure.refactor.attributes;
using pure.utils.debug;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace game.mono.data.npc{
public abstract class NpcGroup_Dll:AwakableMono{
	static Dictionary<string,NpcGroup_Dll> groups = new Dictionary<string, NpcGroup_Dll>();

	public static bool TryGet(string id,out NpcGroup_Dll group){
		return groups.TryGetValue(id,out group);
	}

	static NpcGroup_Dll(){
		// Unsubscribing first ensures the clear handler is attached at most once.
		EntityManager.ClearCallback -= groups.Clear;
		EntityManager.ClearCallback += groups.Clear;
	}


	[PropertyDescriptor("Npc 组别键值")] public string             groupKey = string.Empty;
	[PropertyDescriptor("引导方向范围")]  public MapGuideRange_Dll guideRange;
	[PropertyDescriptor("中心位置")]    public Transform           center;
	public                                                         NpcInstance_Dll[] npcs;


	public Vector3 location{
		get{
			// An explicit center wins. Otherwise the result is the average of the bodies that
			// exist. Example: bodies at (0,0,0) and (2,0,4) give (1,0,2), and no bodies gives
			// zero.
			if(center) return center.position;
			var p2 = Vector3.zero;
			int n  = 0;
			for(int j = 0;j<npcs.Length;++j){
				if(!npcs[j]) continue;
				var body = npcs[j].body;
				if(!body) continue;
				p2 += body.transform.position;
				++n;
			}
			if(n==0) return Vector3.zero;
			return p2*(1f/n);
		}
	}


	/// <summary>
	/// The conditions are checked in order, and only the first failing one is logged.
	/// </summary>
	public override void OnSceneStart(){
		if(string.IsNullOrEmpty(groupKey))
			GlobalLogger.Error($"{name} 的groupKey 为空");
		else if(npcs.Length==0)
			GlobalLogger.Error($"{name} 的 npc  为空");
		else if(groups.ContainsKey(groupKey))
			GlobalLogger.Error($"npcgroupd key conflict {groupKey}");
		else groups.Add(groupKey, this);
	}


	protected void OnDestroy(){
		groups.Remove(groupKey);
	}
}
}
