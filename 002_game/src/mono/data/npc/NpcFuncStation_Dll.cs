/*
 * NPC function that moves entities through a station. When its NPC entity awakes, the station
 * records it and registers with StationManager; OnDestroy unregisters it. enter turns the visitor
 * to the station's yaw, places it at a random spot in range, and starts a quick move for the first
 * action flagged Enter. pass does the same with Exit and without repositioning.
 */
using game.ai;
using game.ai.auxliliary;
using game.ai.entity;
using game.lua;
using game.mono.range;
using pure.stateMachine.interfaces;
using pure.utils.mathTools;
using UnityEngine;
using XLua;

namespace game.mono.data.npc{
public abstract class NpcFuncStation_Dll:NpcFuncData,IEntityWatcher{
	public int stationId;
	public Range_Data range;
	[SerializeField] QuickMoveAction[] _actions;

	public QuickMoveAction[] action{
		get{ return _actions; }
		set{ _actions = value; }
	}

	public override int funcType => 200;

	internal void pass(IModelEntity en,LuaFunction call){
		use_station(en,call,QuickMoveAction.Mode.Exit);
	}

	internal void enter(IModelEntity en,LuaFunction call){
		en.orientation = transform.eulerAngles.y;
		en.MoveTo(random_position());
		use_station(en,call,QuickMoveAction.Mode.Enter);
	}


	/// <summary>
	/// Needs entity to be set by OnEntityAwake first. If the horizontal distance to the NPC is
	/// below its radius plus 0.5, the point is pushed out along the offset. Example: radius 0.5
	/// gives r = 1, so a point 0.4 away moves 1 unit further along delta.
	/// </summary>
	internal Vector3 random_position(){
		var self = entity.position;
		var pos = range.GetRandomPosition(self);
		var r = entity.radius + 0.5f;
		var delta = pos - self;
		if(delta.ToVec2().magnitude<r) pos += delta.normalized*r;
		return pos;
	}

	/// <summary>
	/// Only the first action whose mode flags overlap is used. With none, the Lua callback is
	/// invoked with true right away.
	/// </summary>
	void use_station(IComplexEntity en,LuaFunction call,QuickMoveAction.Mode mode){
		for(int i = 0;i<_actions.Length;++i)
			if((_actions[i].mode&mode)!=0){
				en.Attach(new Aux_QuickMove(_actions[i],call));
				return;
			}

		if(call!=null) call.Action(true);
	}

	public IModelEntity entity{get;private set;}
	/// <summary>
	/// -1 while no entity is attached.
	/// </summary>
	public long            npcId =>entity!=null?entity.id:-1;

    protected void OnDestroy(){
		StationManager.Remove(this);
		entity=null;
	}

	void IEntityWatcher.OnEntityAwake(IModelEntity en){
		StationManager.Add(this);
		entity=en;
	}
}
}
