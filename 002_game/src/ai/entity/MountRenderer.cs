/*
 * Child renderer that shows a mount model for the entity and swaps it when the entity's render
 * slot for this child changes. Each tick it checks the slot, updates animation and shader state,
 * and advances a build coroutine by one step. The build first removes the current mount,
 * optionally playing an off-mount scene tree on a temporary entity. It then loads the new prefab
 * and, when the prefab's mount data has an on-mount tree, plays that tree on a temporary entity
 * before attaching the object here.
 */
using System.Collections;
using System.Collections.Generic;
using game.ai.scenetree;
using game.manager;
using game.mono.data;
using game.physic;
using pure.assetdb;
using pure.entity.interfaces;
using pure.stateMachine.core;
using pure.stateMachine.interfaces;
using pure.utils.color;
using pure.utils.material;
using pure.utils.memory;
using UnityEngine;
using k = game.mono.data.MountAction;
using Object = UnityEngine.Object;

namespace game.ai.entity
{
    public class MountRenderer : ChildRendererCore
    {
        Material[] _materials;
        Renderer _renderer;
        Animator _animator;
        /// <summary>
        /// Holds the build coroutine, advanced one step per tick; it is null when idle.
        /// </summary>
        IEnumerator _process;

        avatar.RenderSlot _main;
        readonly AnimCollection.Collection _ac = new AnimCollection.Collection();
        readonly ShaderCollection.Collection _sc = new ShaderCollection.Collection();

        bool mountVisible
        {
            get
            {
                string error;
                // Also false when the slot reports itself unavailable. build checks this before
                // and after loading, so a slot that becomes unavailable mid-load stops the build.
                return visible && _main.Available(out error);
            }
        }

        public override ColorMatrix colorTransform { get; set; }

        void check_renderdata()
        {
            var slot = entity.renderCollection[namehash].main;
            // When the render slot changes, a Prefab rebuild is requested. A rebuild started this
            // way replaces any build already in progress.
            if (slot != _main)
            {
                _main = slot;
                Invalidate(pure.utils.task.InvalidateType.Prefab);
            }
        }

        protected override void OnTick(ref ChildContext ctx)
        {
            check_renderdata();

            if (_animator)
            {
                _ac.Update(_animator, entity.animCollection.main);
            }

            if (_renderer)
            {
                _sc.Update(_materials, _renderer, entity.shaderCollection.main);
            }

            if (IsInvalidate(pure.utils.task.InvalidateType.Prefab))
            {
                _process = build();
            }

            // MoveNext runs the coroutine up to its next yield. Once it returns false the build is
            // finished and the field is cleared.
            if(_process!=null && !_process.MoveNext())
            {
                _process = null;
            }
        }

        IEnumerator build()
        {
            Validate();
            var e = remove();
            while (e.MoveNext())
            {
                yield return null;
            }

            if (!mountVisible)
            {
                yield break;
            }

            var loader = new PrefabLoader();
            e = loader.Load(_main.prefab, AssetLife.RemoveImmediatorly);
            while (e.MoveNext())
                yield return null;

            // A failed load ends the build with no mount shown.
            if (!loader.prefab)
                yield break;

            if (!mountVisible)
                yield break;
            
            var prefab = loader.prefab;
            var o = GameObjectPool.Get(prefab, LifeMode.SceneLife);           
            GameObjectUtils.SetActive(o, true);

            _mountData = prefab.GetComponent<MountData_Dll>();

            SourceMount act;
            if (_mountData && _mountData.TryGet(k.OnMount, out act))
            {
                // During the on-mount tree, the object sits under the scene root at the origin and
                // is driven by a temporary entity facing the same way as this entity. mount_on
                // runs only after the tree reports Done.
                o.transform.position = Vector3.zero;//to root.
                o.transform.SetParent(SceneCenter.rootTransform, false);
                _mount = create_temp(o, false);
                _mount.MoveTo(Vector3.zero);
                _mount.orientation = entity.orientation;

                var aux = new Aux_SceneTreeRunner(act.root);
                _mount.treeRunner = aux;
                _mount.Attach(aux);                

                while(!aux.Done)
                {
                    yield return null;
                }

                mount_on(o);
                // The temporary renderer was created with clearObjectAsDisposed false, so its
                // OnExit does not return the object to the pool that mount_on just adopted.
                _mount.Dispose();
                _mount = null;
            }
            else
            {
                mount_on(o);
            }
        }

        void mount_on(GameObject o)
        {            
            // Parents this renderer's transform under root at the origin and caches the renderer,
            // animator and materials. It then resets and refreshes the animation and shader
            // collections before notifying listeners.
            model = o;
            transform.SetParent(root, false);
            transform.localPosition = Vector3.zero;

            _renderer = o.GetComponentInChildren<Renderer>();
            _animator = o.GetComponentInChildren<Animator>();
            _materials = RuntimeObject.GetMaterials(_renderer);

            AttachToBone();
            _ac.Reset();
            _ac.Update(_animator, entity.animCollection.main);
            _sc.Reset();
            _sc.Update(_materials, _renderer, entity.shaderCollection.main);
            stopSupport = false;
            Invoke();
        }

        void remove_mount()
        {
            _materials = null;
            model = null;
            _animator = null;
            _renderer = null;
            Invoke();
        }

        public override bool isOff
        {
            get
            {
                // The renderer is not off while a mount model exists, or while an off-mount
                // removal is still waiting out its delay.
                if (model)
                    return false;

                if (_removing)
                    return false;

                return true;
            }
        }
        
        class MountEntity : NativeEntity
        {
            internal SingleRenderer render;
            internal Aux_SceneTreeRunner treeRunner;

            internal MountEntity(GameObject o, bool clear)
            {
                render = new SingleRenderer(o) { clearObjectAsDisposed = clear };
                Attach(render);
                physicStatus = (pure.physic.PhysicStatus)0;
                entityType = EntityType.Temp;
            }
        }

        MountEntity _mount;

        MountData_Dll _mountData;
        bool _removing;
        /// <summary>
        /// Runs when a rebuild starts while an on-mount tree is still playing. The temporary entity
        /// stops that tree and is switched to pool its object. It then plays the ByPass tree and is
        /// disposed when that tree completes, or is disposed at once when there is no ByPass tree.
        /// </summary>
        void run_bypass()
        {
            var temp = _mount;
            _mount = null;

            if (temp.treeRunner != null)
            {
                temp.Detach(temp.treeRunner);
                temp.treeRunner = null;
            }

            temp.render.clearObjectAsDisposed = true;

            SourceMount act;
            if (_mountData && _mountData.TryGet(k.ByPass, out act))
            {
                var aux = new Aux_SceneTreeRunner(act.root);
                temp.Attach(aux);
                aux.completeEvent.AddListener(_ => { temp.MarkWillDispose(); });
            }
            else
            {
                temp.Dispose();
            }

            remove_mount();
        }
        
        IEnumerator remove()
        {
            if (_mount != null)
            {
                run_bypass();
                yield break;
            }

            var md = _mountData;
            var o = model;
            _mountData = null;
            if (!o)
                yield break;

            if (!md)
            {
                remove_mount();
                yield break;
            }

            // stopSupport and _removing stay set until delayOff has passed in entity time, so
            // isOff stays false throughout the off-mount delay.
            stopSupport = true;
            _removing = true;

            SourceMount act;
            if (md.TryGet(k.OffMount, out act))
            {
                // A temporary entity takes over the old object for the off-mount tree and is
                // marked for disposal when the tree completes. Because clear is true, its renderer
                // returns the object to the pool.
                transform.SetParent(SceneCenter.rootTransform, true);
                var temp = create_temp(o, true);
                temp.MoveTo(o.transform.position);
                temp.orientation = entity.orientation;
                var aux = new Aux_SceneTreeRunner(act.root);
                aux.completeEvent.AddListener(_ =>
                {
                    temp.MarkWillDispose();
                });
                temp.Attach(aux);// temp object.
            }
            remove_mount();

            var start = entity.time.time;
            while (true)
            {
                var now = entity.time.time;
                // For example, with delayOff 0.5 and a start of 10, the loop yields until entity
                // time passes 10.5.
                if (now - start > md.delayOff)
                {
                    break;
                }
                yield return null;
            }

            stopSupport = false;
            _removing = false;
        }

        /// <summary>
        /// The temporary entity shares this entity's nav layer and targets it as Current. It takes
        /// the object's instance id as its runtime id and is registered with EntityManager.
        /// </summary>
        MountEntity create_temp(GameObject o, bool clear)
        {
            var temp = new MountEntity(o, clear);
            temp.navLayer = entity.navLayer;
            temp.targets = temp.targets.Set(TargetType.Current, entity);
            temp.runtimeId = o.GetInstanceID();

            EntityManager.Add(temp);
            return temp;
        }
    }
}
