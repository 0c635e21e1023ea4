/*
 * Runs scene-act runners for model entities that cross an event area. OnEnable subscribes to the
 * invoker's enter/exit events. The event that matches enterMode starts one SceneActRunner_Normal
 * per entity id, and the opposite event marks that entity's runners for disposal. Tick advances
 * the runners and removes finished or disposable ones after the loop. The _updating flag makes any
 * removal requested during that loop wait for Tick. OnDisable unsubscribes, exits every runner and
 * empties the list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using game.ai.entity;
using game.ai.scenetree;
using game.manager;
using game.mono.ai;
using game.mono.mono;
using pure.refactor.attributes;
using pure.utils.debug;
using UnityEngine;
using XLua;

namespace game.mono.area{
public abstract class AreaAction_Dll:TickableMono{
	public enum EnterMode{
		[Description("进入时触发")] Enter,
		[Description("离开时触发")] Exit
	}

	public EventAreaInvoke_Dll invoker;
	/// <summary>
	/// Number of matching events after which the listener is removed. A value of 0 or less means no
	/// limit.
	/// </summary>
	public int maxCount =0;
	public bool forHost;
	[EnumDescriptor] public EnterMode enterMode = EnterMode.Enter;
	[SerializeField] SceneActData_Dll _source;
	readonly List<SceneActRunner_Normal> _runner_list = new List<SceneActRunner_Normal>();
	/// <summary>
	/// True only while Tick walks _runner_list. While it is set, destory_tree only marks runners
	/// and does not remove entries from the list being iterated.
	/// </summary>
	bool _updating;
	int _count;

	protected override void OnEnable(){
		base.OnEnable();
		if(invoker){
			invoker.AddListener(on_entity_in_out);
		}
		else{
			GlobalLogger.Error($"{name} 's invoker lost");
		}

		// Resets on every enable, together with the re-added listener, so maxCount counts per
		// enabled period.
		_count = 0;
	}

	void on_entity_in_out(game.physic.IMovable entity,bool enter){
		if(!(entity is IModelEntity en)) return;
		// With forHost set, only the SceneCenter.followTarget entity reacts.
		if(forHost&&entity!=SceneCenter.followTarget) return;
		if(!_source) _source=GetComponent<SceneActData_Dll>();
		if(!_source) return;
		var inOut = enter&&enterMode==EnterMode.Enter
		            ||!enter&&enterMode==EnterMode.Exit;
		if(inOut){
			// The count goes up before the duplicate check, so a repeat trigger still uses one of
			// maxCount. With maxCount 2, the second trigger removes the listener and still starts
			// its runner if the entity has none.
			++_count;
			if(maxCount>0&&_count>=maxCount){
				invoker.RemoveListener(on_entity_in_out);
			}

			// At most one live runner per entity id.
			if(contains(en.id)) return;
			var run=new SceneActRunner_Normal(_source.GetControl());
			_runner_list.Add(run);
			run.SetEntity(en);
			run.Enter();
		} else{
			destory_tree(en.id);
		}
	}

	bool contains(long id){
		for(int i=0;i<_runner_list.Count;++i){
			if(_runner_list[i].entityId==id){
				return true;
			}
		}

		return false;
	}

	public override void Tick(double now){
		_updating=true;
		bool prune=false;
		try{
			for(int i=0;i<_runner_list.Count;++i){
				var tree=_runner_list[i];
				try{
					tree.Tick(now);
					if(tree.disposable||tree.Done){
						prune=true;
					}
				} catch{
					// The failing runner is marked so the finally block prunes and exits it. The
					// exception still propagates, and the remaining runners are not ticked this
					// frame.
					tree.disposable=true;
					prune          =true;
					throw;
				}
			}
		} finally{
			_updating=false;
			if(prune){
				_runner_list.RemoveAll(remove_item);
			}
		}
	}

	/// <summary>
	/// RemoveAll predicate that calls Exit on a finished or disposable runner before it leaves the
	/// list.
	/// </summary>
	static bool remove_item(SceneActRunnerBase tree){
		if(tree.disposable||tree.Done){
			tree.Exit();
			return true;
		}

		return false;
	}
	/// <summary>
	/// Marks every runner for the id. Removal happens at once outside Tick, otherwise it is left to
	/// Tick's RemoveAll pass.
	/// </summary>
	void destory_tree(long id){
		for(int i = _runner_list.Count-1;i>=0;--i){
			var tree=_runner_list[i];
			if(tree.entityId!=id) continue;
			tree.disposable=true;
		}
		if(!_updating){
			_runner_list.RemoveAll(remove_item);
		}
	}

	protected override void OnDisable(){
		base.OnDisable();
		if(invoker)
			invoker.RemoveListener(on_entity_in_out);
		// Exit runs on every runner, finished or not, before the list is cleared.
		for(int i = 0;i<_runner_list.Count;++i){
			_runner_list[i].Exit();
		}

		_runner_list.Clear();
	}
}
}
