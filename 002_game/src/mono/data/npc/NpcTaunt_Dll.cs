using game.ai.entity;
using game.mono.range;
using pure.entity.interfaces;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace game.mono.data.npc{
/// <summary>
/// Makes nearby entities target its own entity. Every interval seconds it gathers entities in sight
/// with SightWork.Hit and filters them with is_valid. Each remaining entity whose current target
/// differs has it set to this entity. SetEntity must run before Tick.
/// </summary>
public abstract class NpcTaunt_Dll:MonoBehaviour,IAuxInternalTick{
	public float                    interval=0.1f;
	public SightData                sight;
	public EntityType               entityType=EntityType.Npc;
	public NpcType                  npcType=NpcType.Npc;
	public Relation                 relate=Relation.Enemy;
	IModelEntity _entity;
	double _prevTime;

	public void SetEntity(pure.stateMachine.interfaces.IEntity value){
		_entity=(IModelEntity)value;
	}


	public void Tick(double now){
		// _prevTime starts at 0. With interval 0.1, ticks at 0.05 are skipped, 0.12 fires, and the
		// next scan waits until 0.22.
		if(now-_prevTime<interval) return;
		_prevTime=now;

		using(var tmp=new RecycleListVO<IModelEntity>()){
			var tes=tmp.list;
			sight.GetInsight(_entity.position,_entity.orientation,10,tes,SightWork.Hit);
			for(int i=0;i<tes.Count;++i){
				var te=tes[i];
				if(!is_valid(te)) continue;
				// Entities already targeting this entity are left untouched.
				if((long)te.targets.GetSlot(TargetType.Current)==_entity.id) continue;
				te.targets.Set(TargetType.Current,_entity);
			}
		}
	}

	/// <summary>
	/// Rejects inactive, invisible, returning or plot-mode targets, and those whose entity type,
	/// NPC type or relation flags do not overlap the configured ones.
	/// </summary>
	bool is_valid(IModelEntity t){
		if(!t.active) return false;
		if(!t.visible) return false;
		if(t.mode==ActionMode.Back) return false;
		if(t.mode==ActionMode.Plot) return false;
		if((t.entityType&entityType)==0) return false;
		var aux=t.data as Aux_Npc;
		if(aux!=null&&(aux.type&npcType)==0) return false;
		var re=_entity.GetRelationTo(t);
		if((re&relate)==0) return false;
		return true;
	}

	public void Enter(){ }
	public void Exit(){ }
}
}
