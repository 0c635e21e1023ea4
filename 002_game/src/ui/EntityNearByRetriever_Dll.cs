/*
 * Picks a button prefab for a scene entity and loads it into the UICore on this object. Setting
 * entityId resolves the entity through EntityManager, caching it. Depending on `source`, it reads
 * the prefab path from the entity's nearby data or from its NPC dialog panel. Setting the string
 * value skips the entity and sets the path directly. A changed path marks the element dirty and
 * starts a loading coroutine, which runs only while the component is active and enabled; otherwise
 * OnEnable starts it later. The cached entity is dropped when EntityManager's clear callback fires
 * or when the entity is disposed.
 */
using System.Collections;
using game.ai.entity;
using game.manager;
using game.mono.data.npc;
using pure.assetdb;
using pure.stateMachine.interfaces;
using pure.utils.task;
using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.ui
{
    public abstract class EntityNearByRetriever_Dll : UIBehaviour, IUIElement, IValueField<long>, IValueField<string>
    {
        private long _entityId;

        [SerializeField] private UICore _ui;
        public ButtonSource source = ButtonSource.NearBy;

        public long entityId
        {
            get { return _entityId; }
            set
            {
                // The setter never assigns _entityId itself; check_entity does that as part of the
                // lookup.
                ISceneObject entity = check_entity(value);
                set_prefab(get_prefab(entity));
            }
        }

        /// <summary>
        /// Starts true so the first OnEnable runs a load even before any entity is set.
        /// </summary>
        private bool _isDirty = true;
        private string _prefab;

        private void set_prefab(string val)
        {
            // An unchanged path does not reload. _prefab starts as null, so a first empty result
            // from get_prefab still counts as a change.
            if (_prefab != val)
            {
                _prefab = val;
                _isDirty = true;
                start_load();
            }
        }

        public enum ButtonSource
        {
            NearBy,
            DialogButton,
        }

        /// <summary>
        /// With DialogButton, entities that are not IModelEntity, or that have no NPC data or
        /// panel, give an empty path.
        /// </summary>
        private string get_prefab(ISceneObject obj)
        {
            if (obj == null) return string.Empty;
            if (source == ButtonSource.NearBy)
            {
                return get_nearby_style(obj);
            }

            return get_dialog_button(obj as IModelEntity);
        }

        private static string get_nearby_style(ISceneObject obj)
        {
            // Missing, inactive or hidden nearby data gives an empty path, which load_process then
            // reports as lost.
            if (obj.nearbyData == null || !obj.nearbyData.isActive || !obj.nearbyData.visible)
            {
                return string.Empty;
            }

            return obj.nearbyData.prefab;
        }

        private static string get_dialog_button(IModelEntity en)
        {
            if (en == null) return string.Empty;
            Aux_Npc npc = en.data as Aux_Npc;
            if (npc == null) return string.Empty;
            NpcFuncPanel_Dll dlg = npc.GetExtraData<NpcFuncPanel_Dll>();
            return dlg != null ? dlg.asset : string.Empty;
        }

        private ISceneObject check_entity(long id)
        {
            // A disposed cached entity resets the id to -1, so even the same id is looked up
            // again.
            if (_entity != null && _entity.isDisposed)
            {
                _entity = null;
                _entityId = -1;
            }

            if (id == _entityId) return _entity;
            _entity = EntityManager.Find<ISceneObject>(id);
            _entityId = id;
            return _entity;
        }

        private ISceneObject _entity;

        protected override void Awake()
        {
            base.Awake();
            // Removing before adding keeps a single subscription if Awake runs more than once.
            EntityManager.ClearCallback -= on_scene_changed;
            EntityManager.ClearCallback += on_scene_changed;
        }

        private void on_scene_changed()
        {
            _entity = null;
            _entityId = -1;
        }

        protected override void OnEnable()
        {
            if (!_ui)
            {
                _ui = GetComponent<UICore>();
            }

            start_load();
        }

        private void start_load()
        {
            // If inactive, _isDirty stays set and OnEnable retries the load.
            if (!isActiveAndEnabled) return;
            if (!_isDirty) return;
            // Cleared before starting, so a second call before the coroutine runs does not start
            // another one.
            _isDirty = false;
            StartCoroutine(load_process());
        }

        private IEnumerator load_process()
        {
            // An empty path is logged and the load ends with _isDirty false, so it is not retried
            // until the path changes.
            if (string.IsNullOrEmpty(_prefab))
            {
                error(_entity, _prefab);
                yield break;
            }

            PrefabLoader loader = new PrefabLoader();
            var e = loader.Load(_prefab, AssetLife.SceneLife);
            // Dirty until the load returns, so a disable that cancels it lets OnEnable restart it.
            _isDirty = true;
            while (e.MoveNext()) yield return null;
            _isDirty = false;
            if (!loader.prefab)
            {
                error(_entity, _prefab);
                yield break;
            }

            // The UICore is invalidated in full so it rebuilds with the new prefab.
            _ui.prefab = loader.prefab;
            _ui.Invalidate(InvalidateType.All);
        }

        private static void error(IEntity en, string prefab)
        {
            IModelEntity model = en as IModelEntity;
            // Only model entities are logged, with their renderer's model object for context.
            if (model == null) return;
            RendererCore rc = model.GetAttach<RendererCore>();
            GameObject target = rc != null ? rc.model : null;
            Debug.LogError(string.Format("{0} :{1}button style [{2}] lost", en, target, prefab));
        }

        protected override void OnDisable()
        {
            // Stopping here cancels any load in progress; load_process keeps _isDirty set while it
            // waits, so re-enabling restarts it.
            StopAllCoroutines();
        }

        void IValueField<long>.SetValue(long val)
        {
            entityId = val;
        }

        long IValueField<long>.GetValue()
        {
            return _entityId;
        }


        /// <summary>
        /// Bypasses entity lookup and uses the given string as the prefab path.
        /// </summary>
        void IValueField<string>.SetValue(string val)
        {
            set_prefab(val);
        }

        string IValueField<string>.GetValue()
        {
            return _prefab;
        }

        protected override void OnDestroy()
        {
            // The event is static, so unsubscribing stops it from calling a destroyed component.
            EntityManager.ClearCallback -= on_scene_changed;
            base.OnDestroy();
        }
    }
}
