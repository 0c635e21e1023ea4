/*
 * Renders one named part of an entity as a child model and keeps it in step each tick. OnTick
 * takes the part's render slot, from the default collection while the Shield visibility flag is
 * set. When the slot changes it rebuilds the model through a coroutine, then syncs shader,
 * visibility, animation and frame. The build either borrows a registered NPC instance or loads a
 * prefab into a pooled object, copies animator state from the previous model, and sets up
 * colliders, sense data and NPC info. RemoveModel returns an NPC instance's object to the instance
 * and leaves other models to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dl.entity.impl;
using dl.sequence.scene;
using pure.assetdb;
using pure.database.structure.tree;
using pure.entity.interfaces;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.utils.color;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.mesh;
using pure.utils.task;
using game.ai.client;
using game.ai.entity;
using game.ai.entity.avatar;
using game.ai.auxliliary;
using game.mono.data.npc;
using game.mono.data;
using game.mono.range;
using game.physic;

namespace dl.sequence.entity
{
    public class SeqChildRenderer : ChildRendererCore
    {
        private RenderSlot _main;
        private Renderer _renderer;
        public ChildRendererFrameType frameType;

        private SeqAnimator_Dll _animator;
        private SeqMeshRenderer_Dll _meshr;
        private NpcInstance_Dll _inst;
        /// <summary>
        /// True while Shield is set; such a part uses default render data and holds its animator at
        /// frame -1.
        /// </summary>
        private bool _simple;
        private readonly ShaderCollection.Collection _sc = new ShaderCollection.Collection();
        private readonly AnimCollection.Collection _ac = new AnimCollection.Collection();
        private IEnumerator _process;
        /// <summary>
        /// Last visibility written to the renderer, so update_shader writes it and calls Invoke
        /// only on a change.
        /// </summary>
        private bool _renderEnabled = true;

        public override ColorMatrix colorTransform { get; set; }

        void check_renderdata()
        {
            var vba = entity.GetAttach<Aux_Visibility>();
            _simple = vba != null && (vba.setting & VisibleSetting.Shield) != 0;
            var rd = (_simple ? EntityVisibiltyManager.defaultRc : entity.renderCollection)[namehash].main;
            if (rd != _main)
            {
                _main = rd;
                Invalidate(InvalidateType.Mesh);
            }
        }

        void update_shader()
        {
            if (!_renderer) return;
            if (!_meshr) return;
            var mtr = _meshr.material();
            // Shader state is applied only when the mesh renderer has a material.
            if (mtr)
                _sc.Update(mtr, _renderer, entity.shaderCollection.main);

            var v = entity.GetAttach<Aux_Visibility>();

            // The part shows only if the entity and this part are visible and the visibility aux,
            // when present, lacks Hide.
            var be = entity.visible && visible && (v == null || ((v.setting & VisibleSetting.Hide) == 0));

            if (be != _renderEnabled)
            {
                _meshr.visible = be;
                _renderer.enabled = be;
                _renderEnabled = be;
                Invoke();
            }
        }

        void update_animator()
        {
            if (!_animator) return;
            // AnimatorSync parts follow the entity's main animation; other parts use the animation
            // stored under their own name.
            var ac = (setting & ChildRendererSetting.AnimatorSync) != 0 ? entity.animCollection.main : entity.animCollection[name];
            if (ac == null) return;
            _ac.Update(_animator, ac);
        }

        protected override void OnTick(ref ChildContext ctx)
        {
            check_renderdata();
            if (IsInvalidate(InvalidateType.Mesh))
                _process = build();
            Validate();
            if (_process != null)
            {
                if (!_process.MoveNext())
                    _process = null;
            }

            update_shader();
            update_animator();
            update_frame(ref ctx);
        }

        private void update_frame(ref ChildContext ctx)
        {
            if (!_animator) return;
            if (_simple)
            {
                _animator.SetMainFrame(-1);
                return;
            }
            // A MainFrame part publishes its frame to the context, and later parts can follow it.
            if ((frameType & ChildRendererFrameType.MainFrame) != 0)
            {
                // A MainFrame part returns here, so FollowFrame is ignored when both flags are
                // set.
                ctx.frame = _animator.frame;
                return;
            }

            // A FollowFrame part follows the context frame; a part with neither flag keeps its own.
            if ((frameType & ChildRendererFrameType.FollowFrame) != 0)
            {
                _animator.SetMainFrame(ctx.frame);
            }
        }

        private IEnumerator build()
        {
            Validate();
            // The old model or instance is released before the new one is made; RemoveModel clears
            // _animator, so the previous one is saved first.
            RemoveModel();
            var last = _animator;
            NpcInstance_Dll inst;

            if (_main.rdisplay == RenderDisplay.DisplayInstance)
            {
                // DisplayInstance slots name a registered NPC instance by the prefab's long key
                // instead of loading an asset; an unknown key is logged in hex and the build stops
                // with no model.
                var key = _main.prefab.ToLong();
                if (!NpcInstance_Dll.TryGetInstance(key, out _inst))
                {
                    GlobalLogger.Error(string.Format("{0:x8} is not npc_instance", key));
                    yield break;
                }

                // The instance's body is used when it has one, otherwise its whole GameObject.
                model = _inst.body ? _inst.body : _inst.gameObject;
                inst = _inst;
            }
            else
            {
                var pl = new PrefabLoader();
                var it = pl.Load(_main.prefab, AssetLife.GameReady);
                while (it.MoveNext())
                    yield return null;

                if (!pl.prefab) yield break;
                // This path takes the object from a pool with scene life, and inst stays null if
                // the prefab has no NpcInstance_Dll.
                var go = GameObjectPool.Get(pl.prefab, LifeMode.SceneLife);
                model = go;
                inst = go.GetComponent<NpcInstance_Dll>();
            }

            // Turned on first: a scene instance or a reused pooled object comes back inactive, and
            // the component lookups below skip inactive objects.
            GameObjectUtils.SetActive(model, true);
            _animator = model.GetComponentInChildren<SeqAnimator_Dll>();
            // State is copied only when both the old and the new model have an animator.
            if (last && _animator)
            {
                _animator.CopyFrom(last);
            }

            _renderer = model.GetComponentInChildren<Renderer>();
            if (_renderer)
            {
                _meshr = model.GetComponentInChildren<SeqMeshRenderer_Dll>();
                _renderer.enabled = true;
                _renderEnabled = true;
            }

            if (_meshr)
            {
                _meshr.color = _main.ucolor;
                _meshr.visible = true;
            }

            _sc.Reset();
            _ac.Reset();
            update_shader();
            update_animator();
            build_sense();
            build_npcinfo(inst);
            purge_extra();
            AttachToBone();
            Invoke();
            _process = null;
        }

        private void purge_extra()
        {
            // 如果是掉落物
            if (model.GetComponent<DropData_Dll>())
            {
                // For drop models, the FbxBone_Dll prefab reference is cleared.
                var fbb = model.GetComponent<FbxBone_Dll>();
                if (fbb)
                {
                    fbb.prefab = null;
                }
            }
        }

        private void build_npcinfo(NpcInstance_Dll inst)
        {
            if (!inst) return;
            if (entity.data is Aux_ServerData sd)
            {
                sd.SetNpcInfo(inst);
            }
        }

        private void build_sense()
        {
            if (!model) return;
            // Collider and sense setup happen only for parts with the Collider setting.
            if ((setting & ChildRendererSetting.Collider) == 0) return;
            var cld = model.GetComponentInChildren<Collider>();
            if (cld)
            {
                cld.enabled = true;
            }

            var hsd = model.GetComponentInChildren<HostSenseData_Dll>();
            if (!hsd) return;

            var snse = entity.GetAttach<Aux_Sense>();
            if (snse != null)
            {
                // An existing sense aux is replaced only when it comes from a different
                // HostSenseData_Dll; one from the same data is kept.
                if (snse.source != hsd)
                {
                    entity.Detach(snse);
                    entity.Attach(hsd.GetAux());
                }
            }
            else
            {
                entity.Attach(hsd.GetAux());
            }

            // physicStatus is read, changed and written back as a whole: with sense data the
            // entity keeps gravity but drops collision, geometry and RVO.
            var ps = entity.physicStatus;
            ps.useCollide = false;
            ps.useGeometry = false;
            ps.useGravity = true;
            ps.useRvo = false;
            entity.physicStatus = ps;
        }

        private void remove_inst()
        {
            // model is cleared and Invoke called before release; the old object then goes back
            // under the instance's transform, inactive, as build expects when it reactivates it.
            var go = model;
            model = null;
            Invoke();
            _inst.Release();
            if (go)
            {
                go.transform.SetParent(_inst.transform);
                GameObjectUtils.SetActive(go, false);
            }

            _inst = null;
        }

        protected override void RemoveModel()
        {
            _animator = null;
            _renderer = null;
            // Instance-backed models are handled by remove_inst and skip base.RemoveModel.
            if (_inst)
            {
                remove_inst();
                return;
            }

            base.RemoveModel();
        }
    }
}
