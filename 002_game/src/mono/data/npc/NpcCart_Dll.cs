/*
 * Keeps a body a fixed distance from an NPC's entity and copies the entity's animation and shader
 * state onto it. On enable it collects the body's animator and the renderers and materials under
 * this object. A coroutine then waits until the NPC has an entity and attaches the cart to it.
 * SetEntity stores the entity and Enter copies its visibility. Each Tick places the cart distance
 * away along the current line from the entity, turns it to face the entity, and updates animation
 * and shaders from the entity's main collections.
 */
using System.Collections;
using game.ai.entity;
using game.manager;
using game.physic;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.color;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.mathTools;
using UnityEngine;



namespace game.mono.data.npc {
    public abstract class NpcCart_Dll :MonoBehaviour, IRenderable,IAuxInternalTick {
		public NpcInstance_Dll npc;
		public GameObject body;
		public float distance = 2;

		private readonly RecycleList<Renderer> _renderers = new RecycleList<Renderer>();
		private readonly RecycleList<Material> _materials = new RecycleList<Material>();
		private readonly AnimCollection.Collection _ac = new AnimCollection.Collection();
		private readonly ShaderCollection.Collection _sc = new ShaderCollection.Collection();
		private IModelEntity _entity;
		private bool _visible = true;
		private Animator _animator;

        /// <summary>
        /// Setting the same value does nothing; a change switches body on or off.
        /// </summary>
        bool IRenderable.visible {
            get { return _visible; }
            set {
                if (_visible == value) return;
                _visible = value;
                GameObjectUtils.SetActive(body, _visible);
            }
        }

        void IAuxiliary.SetEntity(IEntity val) {
			_entity = val as IModelEntity;
		}

        protected void OnEnable() {
            if (!body) return;
			// A body equal to this GameObject is rejected, because toggling it would also
			// deactivate this component.
			if(!body || body == gameObject){
				GlobalLogger.Error( $"{this} body is wrong");
				return;
			}
			_animator = body.GetComponentInChildren<Animator>();
			// Both lists are refilled from empty, so enabling the component again adds no
			// duplicates.
			GetComponentsInChildren(_renderers.list);
			_materials.Clear();
			for (var i = 0; i < _renderers.Count; i++)
			{
				var r = _renderers[i];
				_materials.AddRange(RuntimeObject.GetMaterials(r));
			}
			StartCoroutine(delay());
        }

        private IEnumerator delay() {
	        if (!npc) yield break;
	        while (npc.entity == null) yield return null;
	        npc.entity.Attach(this);
        }

        void IAuxiliary.Enter() {
            _visible = _entity.visible;
            GameObjectUtils.SetActive(body, _visible);
        }

        void ITicker.Tick(double now) {
            var p = _entity.position;
            var myP = transform.position;
            // Keeps the cart on its current side: with the entity at the origin, the cart at
            // (3,0,4) and distance 2, dir is (0.6,0,0.8) and the cart moves to (1.2,0,1.6).
            var dir = (myP - p).normalized;
            transform.position = p + dir * distance;
            // -dir points from the cart to the entity, so the cart faces it.
            var o = VectorMath.CalcOrientation(-dir);

            transform.rotation = Quaternion.Euler(new Vector3(0, o, 0));
            //load anim clip
            _ac.Update(_animator,_entity.animCollection.main);
            _sc.Update(_materials,_renderers,_entity.shaderCollection.main);
        }

        void IAuxiliary.Exit() {
        }

        ColorMatrix IRenderable.colorTransform {
            get;
            set;
        }
    }
}
