/*
 * Gives each model entity inside an event area a foot-effect render from the prefab, and releases
 * it when the entity leaves. Renders are keyed by entity id, so repeated enters keep a single
 * render. The renderer auxiliary is created and attached on first use. OnDisable releases all
 * remaining renders.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.entity.foot;
using pure.assetdb;
using UnityEngine;

namespace game.mono.area{
public abstract class AreaFootEffect_Dll:MonoBehaviour{
	[Range(0.5f,100)]
	public float duration = 2;
	public GameObject    prefab;
	public EventAreaInvoke_Dll invoker;
	readonly Dictionary<long, IRefCounter> _renders = new Dictionary<long, IRefCounter>();
	
	protected void OnEnable(){
		// Without an assigned invoker, the one on the same GameObject is used.
		invoker=invoker??GetComponent<EventAreaInvoke_Dll>();
		if(invoker) invoker.AddListener(on_invoke);
	}

	void on_invoke(game.physic.IMovable en,bool enter){
		if(!(en is IModelEntity me)) return;
		if(enter){
			// One render per entity id. A second enter before an exit is ignored.
			if(!_renders.ContainsKey(me.id)){
				var at   =me.GetAttach<Aux_FootEffectRenderer>()??me.Attach(new Aux_FootEffectRenderer());
				var render=at.Add(prefab,duration);
				render.Use();
				_renders.Add(me.id,render);
			}
		} else{
			if(_renders.TryGetValue(me.id,out var rr)){
				rr.Release();
				_renders.Remove(me.id);
			}
		}
	}

	protected void OnDisable(){
		if(invoker) invoker.RemoveListener(on_invoke);
		// Releases every render still held, since no exit event will arrive after unsubscribing.
		foreach(var rr in _renders.Values){
			rr.Release();
		}
		_renders.Clear();
	}
}
}
