/*
 * Drives the whole-entity renderer for a model given at construction. The constructor finds the
 * animator, skin and mesh renderer among its children once. Each tick pushes the main occlusion
 * setting to the skin material when it changes, then updates animation and shader state. On exit
 * the object goes back to the pool only if clearObjectAsDisposed was set.
 */
using UnityEngine;
using dl.sequence.scene;
using pure.utils.memory;
using game.ai.entity;
using game.ai.entity.avatar;

namespace dl.sequence.entity
{
    public class SeqEntityRenderer : RendererCore
    {
        private readonly bool _clearObjectAsDisposed;
        private readonly SeqMeshRenderer_Dll _skin;
        private readonly MeshRenderer _renderer;
        private readonly SeqAnimator_Dll _animator;
        private readonly AnimCollection.Collection _ac = new AnimCollection.Collection();
        private readonly ShaderCollection.Collection _sc = new ShaderCollection.Collection();
        /// <summary>
        /// Starting true means the first tick with a material writes occlusion only if the entity's
        /// setting is false.
        /// </summary>
        private bool _occlusing = true;

        public SeqEntityRenderer(GameObject go, bool clearObjectAsDisposed)
        {
            model = go;
            _animator = go.GetComponentInChildren<SeqAnimator_Dll>();
            _skin = go.GetComponentInChildren<SeqMeshRenderer_Dll>();
            _renderer = go.GetComponentInChildren<MeshRenderer>();
            _clearObjectAsDisposed = clearObjectAsDisposed;
            transform = go.transform;
            this.OnModelChanged();
        }

        protected override void OnEnter()
        {
        }

        protected override void OnExit()
        {
            if (_clearObjectAsDisposed && this.model)
                GameObjectPool.Back(this.model);
        }

        protected override void OnTick()
        {
            var matr = _skin.material();
            // The flag changes only when a material exists, so a change seen without one is
            // applied on a later tick.
            if (_occlusing != entity.shaderCollection.main.occlusion && matr)
            {
                _occlusing = entity.shaderCollection.main.occlusion;
                MaterialUtils.SetOcclusion(matr, _occlusing);
            }

            _ac.Update(_animator, entity.animCollection.main);
            _sc.Update(matr, _renderer, entity.shaderCollection.main);
        }
    }
}
