/*
 * Authoring component that turns a scene NPC into a runtime CharacterEntity. At scene start it
 * joins a static list searched by TryGet and TryGetInstance, and its body is hidden. Make builds
 * the entity from the body transform, physics data and npc data, then attaches auxiliaries and
 * optional dialog, machine controller and function labels. It then registers the entity with
 * MapManager and EntityManager, initializes it, and hands it to an NpcAwaker_Dll if present.
 * Release drops the entity so Make can build a new one.
 */
using System;
using System.Collections.Generic;
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.entity.foot;
using game.ai.personality;
using game.ai.scenetree;
using game.lua;
using game.manager;
using game.mono.ai;
using game.mono.range;
using game.physic;
using game.ui;
using pure.refactor.attributes;
using pure.stateMachine.machine;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;

// ReSharper disable once CheckNamespace
// ReSharper disable once IdentifierTypo
 using data=game.mono.range.Range_Npc;

namespace game.mono.data.npc{
/// <summary>
/// Pairs a label type with the style object used to show it.
/// </summary>
[Serializable]
public class NpcLabel{
	public NpcLabelType type;
	public GameObject   style;
}

public abstract class NpcInstance_Dll:MonoBehaviour,game.mono.interfaces.IAwaker,IEntityRetriver{
	/// <summary>
	/// Filled in OnSceneStart and emptied by EntityManager's clear callback.
	/// </summary>
	static readonly List<NpcInstance_Dll> m_npc_list=new List<NpcInstance_Dll>();

	static NpcInstance_Dll(){
		EntityManager.ClearCallback+=m_npc_list.Clear;
	}

	/// <summary>
	/// Linear search by npcData.npcId that returns the first match. Several instances may share an
	/// npc id.
	/// </summary>
	public static bool TryGet(int npcId,out NpcInstance_Dll npc){
		npc=null;
		foreach(var i in m_npc_list){
			var data=i.npcData;
			if(data.npcId!=npcId) continue;
			npc=i;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear search by the component's own instance id.
	/// </summary>
	public static bool TryGetInstance(long instId,out NpcInstance_Dll npc){
		npc=null;
		foreach(var i in m_npc_list){
			if(i.id!=instId) continue;
			npc=i;
			return true;
		}
		return false;
	}

	public NpcType       npcType =NpcType.Npc;
	[ComponentGUID]                public long          id;
	public                                         NpcData_Dll         npcData;
	public                                         NpcBag              bag;
	public                  ActivateMode        amode =ActivateMode.Server;
	public                                         PhysicData_Dll      physicData;
	public                                         NpcDialogData_Dll   speakData;
	public                  SourceThink[]       thinks  =new SourceThink[0];
	public                  SourceScene[]       actions =new SourceScene[0];
	public                  SourceBuff[]        buffs   =new SourceBuff[0];
	public                                         MachineSource       machineData;
	public                  NpcPropertyUnit[]   properties=new NpcPropertyUnit[0];
	public                  SightData           sight;
	public    AssistData          assist=new AssistData();
	public    game.mono.range.Range_Npc[]              rangeSetting=new game.mono.range.Range_Npc[0];
	public                   NpcInitData         initData=new NpcInitData();
	public                   MapIconGenBase      mapIcon;
	public                                         GameObject          body;
	public                                         GameObject          sidePosition;
	public                   NpcLabel[]          extraLabels=new NpcLabel[0];
	public                                         NearbyData          nearbyData;
	public                  bool                autoCreate=true;
	public                                         NpcFuncData[]       extraDatas;
	public game.mono.mono.                         EscapeGroup_Dll     escapeGroup;
	public                                         RenderAngleLimite renderAngle;
	public                                         float               rebirthDuration;

	public IModelEntity entity{ get; private set; }

	/// <summary>
	/// Without npcData the instance is neither registered nor hidden. The body, or this object when
	/// no body is set, is deactivated until later code shows it.
	/// </summary>
	public void OnSceneStart(){
		if(!npcData){
			GlobalLogger.Error($"{name} has no npcData");
			return;
		}

		m_npc_list.Add(this);
		var go=body?body:gameObject;
		GameObjectUtils.SetActive(go,false);
	}

	/// <summary>
	/// Only forgets the entity reference. Make returns early until this has run.
	/// </summary>
	public void Release(){
		entity=null;
	}

	/// <summary>
	/// The entity's id, yaw, name, position and runtime id come from body when set, otherwise from
	/// this object.
	/// </summary>
	public void Make(){
		if(entity!=null) return;
		if(!npcData){
			var msg=$"{name} has no npcData";
			GlobalLogger.Error(msg);
			return;
		}
		if(!physicData){
			var msg=$"{name} has no physicData";
			GlobalLogger.Error(msg);
			return;
		}
		var     go =body?body:gameObject;
		entity = new CharacterEntity{
				id=id,
				orientation=go.transform.eulerAngles.y,
				name=go.name,
				rvo=physicData.rvoData,
				relation=npcData.relation,
				runtimeId=go.GetInstanceID()};

		entity.MoveTo(go.transform.position);
		entity.speed=physicData.speed;
		entity.entityType=EntityType.Npc;

		if(sidePosition){
			entity.Attach(new Aux_SidePosition(sidePosition.transform));
		}


		// Aux_Npc gets this instance, initData and npcData, and Aux_Physic follows.
		entity.Attach(new Aux_Npc()).Set(this).Set(initData).Set(npcData);
		entity.Attach(new Aux_Physic());

		if(machineData){
			var c=machineData.GetControl();
			// The controller's instance id is taken from this object, not from the body.
			entity.runtimeController.instanceID=gameObject.GetInstanceID();
			entity.runtimeController.ChangeSource(c);
		}

		if(speakData) entity.Attach(speakData);

		// Null entries are logged and skipped, and the rest still add their labels.
		if(extraDatas!=null&&extraDatas.Length!=0)
			for(int i=0;i<extraDatas.Length;++i){
				var npcFuncData=extraDatas[i];
				if(!assert_npcfunc(npcFuncData)) continue;
				npcFuncData.AddLabel(entity);
			}


		// A map icon generator puts the entity on the map before it joins EntityManager.
		if(mapIcon){
			entity.mapGenerator=mapIcon;
			MapManager.Add(entity);
		}

		// Registration comes after all attachments and before Initialize.
		EntityManager.Add(entity);

		entity.Initialize();
		// The awaker receives the entity only after it has been initialized.
		var awaker=GetComponent<NpcAwaker_Dll>();
		if(awaker){
			awaker.Setup(entity);
		}
	}

	/// <summary>
	/// A child IRendererFactory takes precedence; otherwise a single renderer using the first child
	/// Animator. The summon callers pass a pooled copy and leave clearObjectAsDisposed at true, so
	/// the renderer gives the copy back to the pool when the entity goes.
	/// </summary>
	public IModelRenderer CreateRenderer(GameObject go,bool clearObjectAsDisposed=true){
		var factoiry=GetComponentInChildren<IRendererFactory>();
		if(factoiry!=null){
			return factoiry.Create(go,clearObjectAsDisposed);
		}
		var render=new SingleRenderer(go,go.GetComponentInChildren<Animator>()){
			clearObjectAsDisposed=clearObjectAsDisposed};
		return render;
	}

	/// <summary>
	/// Logs a missing extra data entry against this object.
	/// </summary>
	bool assert_npcfunc(NpcFuncData nd){
		if(nd) return true;

		var msg=$"{name} extra data lost";
		Debug.LogError(msg,gameObject);
		return false;
	}
}
}
