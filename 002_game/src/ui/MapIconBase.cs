/*
 * Shared base for map icons that place a pooled RectTransform under a map container and show or
 * hide it. Subclasses work out visibility in UpdateNow and write it to active, which touches the
 * game object only on a change. moduleOpen gates an icon on a module id, and Exit hands the object
 * back to the pool.
 */
using game.ai.entity;
using pure.runtime;
using pure.utils.memory;
using UnityEngine;
using XLua;

namespace game.ui
{
    public abstract class MapIconBase: UIRendererBase, IMapIcon
    {
        public RectTransform transform;
        private bool _active;

        protected MapIconBase(ISceneObject en, MapContainer_Dll con, bool rt, int moduleId)
        {
            entity = en;
            container = con;
            rotatable = rt;
            _moduleId = moduleId;
        }

        public ISceneObject entity { get; }

        public RectTransform rectTransform => renderRoot as RectTransform;

        public MapContainer_Dll container { get; }
        public bool rotatable { get; }
        
        protected bool active
        {
            get => _active;
            set
            {
                // Repeat writes are skipped, so the game object is toggled only on a real change;
                // with no transform only the flag is stored.
                if (_active == value) return;
                _active = value;
                if (transform)
                {
                    GameObjectUtils.SetActive(transform.gameObject, value);
                }
            }
        }

        private readonly int _moduleId;

        protected bool moduleOpen
        {
            get
            {
                // Ids of zero or below mean no gate. A found module is cached as open, while a
                // missing one is looked up again on every read.
                if (_moduleId <= 0)
                    return true;
                if (_moduleOpen)
                    return true;

                if (DataManager.ContainsByTypeId<int>("Data_Module", _moduleId))
                {
                    _moduleOpen = true;
                }

                return _moduleOpen;
            }
        }

        private bool _moduleOpen;

        #region 地图interface

        [BlackList]
        public abstract bool UpdateNow(double now, IModelEntity host);

        [BlackList]
        public virtual void Enter()
        {
            if (!transform)
                return;
            transform.SetParent(container.container, false);
        }

        [BlackList]
        public virtual void Exit()
        {
            if (transform)
            {
                GameObjectPool.Back(transform.gameObject);
                // Cleared so later active writes and renderRoot no longer reach the pooled object.
                transform = null;
            }
        }

        protected override Transform renderRoot => transform;

        #endregion
    }
}
