/*
 * Shows a pooled prefab instance for a model entity until a due time. Enter starts loading the
 * prefab, and Tick advances the load one step per call. Once the prefab is loaded, Tick takes an
 * instance from GameObjectPool while the entity is in view and returns it when the entity leaves
 * view. On each tick with an instance, Tick calls the subclass UpdatePosition and then OnUpdate.
 * Passing the due time makes the renderer detach itself, and ExpendTime moves that time. Exit
 * returns the instance to the pool.
 */
using System.Collections;
using XLua;
using pure.assetdb;
using pure.entity.interfaces;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.color;
using pure.utils.memory;
using game.manager;
using game.mono;
using UnityEngine;
using Object = System.Object;

namespace game.ai.entity
{
    public abstract class AuxRendererBase : IAuxInternalTick, IRenderable
    {
        public bool visible { get; set; }
        public float alpha { get; set; }
        public bool useOcclusion { get; set; }
        public float scale { get; set; }

        public ColorMatrix colorTransform { get; set; }

        public IModelEntity entity { get; private set; }

        private GameObject _go;
        private Transform _transform;
        private double _duetime;
        private IEnumerator _proc;
        private readonly string _file;
        private readonly bool _hasPrefab;
        private GameObject _prefab;

        protected AuxRendererBase(string prefab, double end)
        {
            _hasPrefab = PrefabLoader.ParseFile(prefab, out _file);
            _duetime = end;
        }

        protected abstract void UpdatePosition(Transform go, double now);

        void IAuxiliary.SetEntity(IEntity val)
        {
            entity = (IModelEntity)val;
        }

        [BlackList]
        void IAuxiliary.Enter()
        {
            if (_hasPrefab)
            {
                // Loading starts at Enter, not at first view; without a prefab _proc stays null
                // and nothing is ever shown.
                _proc = load();
            }
            OnEnter();
        }

        protected virtual void OnEnter()
        {
        }

        protected virtual void OnUpdate(double now)
        {
        }

        protected virtual void OnExit()
        {
        }

        void ITicker.Tick(double now)
        {
            // Strictly greater: with a due time of 10.0, a tick at 10.0 still renders and one at
            // 10.01 detaches.
            if (now > _duetime)
            {
                entity.Detach<AuxRendererBase>(this);
            }
            else
            {
                // While loading, Tick does nothing else, so no position or OnUpdate calls happen
                // before the prefab exists.
                if (_proc != null && !_proc.MoveNext()) _proc = null;
                if (_proc != null) return;

                // A failed load leaves _prefab empty, so every later tick stops here.
                if (!_prefab) return;
                if (!entity.inView)
                {
                    // Leaving view returns the instance to the pool; re-entering takes a fresh
                    // one, which replays its effect.
                    RemoveModel();
                    return;
                }
                show();

                if (!_transform) return;
                UpdatePosition(_transform, now);
                OnUpdate(now);
            }
        }

        private IEnumerator load()
        {
            var loader = new PrefabLoader();

            var e = loader.Load(_file, AssetLife.RemoveImmediatorly);
            while (e.MoveNext())
            {
                yield return null;
            }
            _prefab = loader.prefab;
        }

        private void show()
        {
            // Keeps a single instance while it is held.
            if (_go) return;

            _go         = GameObjectPool.Get(_prefab, LifeMode.SceneLife);
            _transform  = _go.transform;
            if (SceneCenter.root)
            {
                // worldPositionStays is false, so the local transform is kept under the scene
                // root.
                _transform.SetParent(SceneCenter.root.transform, false);
            }

            GameObjectUtils.SetActive(_go, true);
            var fx = _go.GetComponent<FxBulletPrefab_Dll>();
            // The effect plays on each fresh take from the pool.
            if (fx) fx.Play();
        }

        protected virtual void RemoveModel()
        {
            if (_go)
            {
                GameObjectPool.Back(_go);
                _go        = null;
                _transform = null;
            }
        }

        /// <summary>
        /// Replaces the due time outright, so it can also shorten the lifetime.
        /// </summary>
        public void ExpendTime(double due)
        {
            _duetime = due;
        }

        public void Detach()
        {
            if (entity != null)
            {
                entity.Detach<AuxRendererBase>(this);
            }
        }

        [BlackList]
        void IAuxiliary.Exit()
        {
            OnExit();
            RemoveModel();
            // Clearing the entity makes a later Detach call do nothing.
            entity = null;
        }
    }
}
