/*
 * Renderer for one existing GameObject. It takes the object as its model, gathers every material
 * of its renderers, and each tick syncs occlusion, animation and shader state from the entity's
 * collections. Mouse over and out events tint the renderers with the outline colour for the
 * entity's type and relation, or with black when no outline is found.
 */
using System.Collections;
using System.Collections.Generic;
using game.manager;
using game.mono.data;
using game.physic;
using pure.physic;
using pure.stateMachine.interfaces;
using pure.utils.color;
using pure.utils.input;
using pure.utils.material;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.entity
{
    public sealed class SingleRenderer : RendererCore
    {
        /// <summary>
        /// When set, OnExit returns the model to GameObjectPool; otherwise the object is left to
        /// its owner.
        /// </summary>
        public bool clearObjectAsDisposed;
        IList<Renderer> _renderer;
        Animator _animator;
        RecycleList<Material> _materials = new RecycleList<Material>();
        readonly AnimCollection.Collection _ac = new AnimCollection.Collection();
        readonly ShaderCollection.Collection _sc = new ShaderCollection.Collection();

        public SingleRenderer(GameObject o):this(o,o.GetComponent<Animator>())
        {    
        }

        public SingleRenderer(GameObject o, Animator animator)
        {
            model = o;
            _animator = animator;
            transform = model.transform;

            // entity is not set yet at this point, so this call only clears the cache and notifies
            // no watchers.
            OnModelChanged();

            _renderer = this.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < _renderer.Count; i++)
            {
                // Renderer.materials returns per-renderer material instances, and the occlusion
                // and shader updates work on these.
                _materials.AddRange(_renderer[i].materials);
            }
            _renderer.SetColor(ShaderProperty.MouseColor, Color.black);
        }        

        protected override void OnEnter()
        {
            entity.mouseEvent.AddListener(mouse_handler);
        }

        void mouse_handler(TouchEventType t)
        {
            switch(t)
            {
                case TouchEventType.Over:
                    set_mouseover(true);
                    break;
                case TouchEventType.Out:
                    set_mouseover(false);
                    break;
            }
        }

        void set_mouseover(bool over)
        {
            Outline ot;
            // The outline is looked up using the entity's type and relation at the moment of the
            // event.
            if (EntityManager.TryGetOutline(entity.entityType, entity.relation, out ot))
            {
                _renderer.SetColor(ShaderProperty.MouseColor, over ? ot.color : Color.black);
            }
            else
            {
                _renderer.SetColor(ShaderProperty.MouseColor, Color.black);
            }
        }

        /// <summary>
        /// Starts true, so the first tick with occlusion off disables the Always pass on the
        /// matching materials.
        /// </summary>
        bool _occlusing = true;
        protected override void OnTick()
        {
            if (_occlusing != entity.shaderCollection.main.occlusion)
            {
                _occlusing = entity.shaderCollection.main.occlusion;
                MaterialUtils.SetOcclusion(_materials, _occlusing);
            }

            _ac.Update(_animator, entity.animCollection.main);
            _sc.Update(_materials, _renderer, entity.shaderCollection.main);
        }

        protected override void OnExit()
        {
            if (clearObjectAsDisposed && model)
            {
                GameObjectPool.Back(model);
            }

            if (_materials != null)
            {
                _materials.Dispose();
                _materials = null;
            }
            _animator = null;
        }
    }
}
