/*
 * Pins the host to a bone or object found from a target, or unpins it, and completes on the same
 * tick. get_transform turns the target into a Transform, and OnStart then attaches a new
 * Aux_PinBone or detaches the existing one.
 */
using game.ai.entity;
using game.ai.runner;
using game.ai.personality;
using game.physic;
using game.mono.data.npc;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using UnityEngine;
using pure.utils.debug;
using game.ai.auxliliary;
using pure.stateMachine.interfaces;
using pure.scene.asset;

namespace game.ai.scenetree {
	public sealed class SceneNpc_Adhere: SceneActBase {
		public bool isOn;
		public TargetObject targetObj;
		public string bone;
		public TransformAdhesion attachMode;

		/// <summary>
		/// Returns a GameObject target's own transform. For a model entity it looks up the named
		/// bone. It logs an error and returns null when nothing is found.
		/// </summary>
		private Transform get_transform(IModelEntity host) {
			if(!targetObj.TryGet(host, out var hd)) {
				GlobalLogger.Error($"No target found at {targetObj} :{host.name}");
				return null;
			}
			if(hd is GameObject go) return go.transform;
			Transform tf = null;
			if(hd is IModelEntity melee) {
				// If the bone collection lacks the name, it falls back to the first FbxBone_Dll
				// under an attached NpcCart_Dll. That bone is accepted only if its name matches
				// bone.
				var bn = melee.boneCollection.Select(bone);
				// 路线电车：车厢本体 NpcCart_Dll 上找不到的话，到它动态挂的车头上查挂点。
				if(!bn) {
					var cart = melee.GetAttach<NpcCart_Dll>();
					if(cart) {
						bn = cart.GetComponentInChildren<FbxBone_Dll>();
						if(bn && bn.name != bone) bn = null;
					}
				}
				tf = bn && bn ? bn.transform : null;
			}
			if(!tf) {
				GlobalLogger.Error($"no bone found at[{targetObj} {bone} ]");
			}
			return tf;
		}

		protected override void OnStart(SceneInput input, SceneOutput output) {
			IModelEntity host = input.host;
			if(isOn) {
				var target = get_transform(host);
				// When isOn is set but no transform was found, the host stays unpinned and the
				// node still completes.
				if(target) {
					host.Attach(new Aux_PinBone(target, attachMode));
				}
			} else {
				// Turning off removes only the Aux_PinBone returned by GetAttach, and does nothing
				// if none is attached.
				var aux = host.GetAttach<Aux_PinBone>();
				if(aux != null) {
					host.Detach(aux);
				}
			}
			var ctx = GetContext<DefaultContext>(input);
			ctx.status = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			return BehaviorStatus.Success;
		}
	}
}
