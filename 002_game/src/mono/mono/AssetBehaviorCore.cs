using pure.utils.memory;
using pure.utils.task;
using UnityEngine;

namespace game.mono.mono
{
    /// <summary>
    /// Behaviour that builds its assets under a container child and redraws them through the
    /// invalidation flags: enabling invalidates everything, disabling clears the container.
    /// </summary>
    public abstract class AssetBehaviorCore : InvalidatableMono
    {
        [SerializeField] private Transform _container;

        /// <summary>
        /// Child that holds the built assets, created on first use.
        /// </summary>
        protected Transform container
        {
            get
            {
                if (!_container)
                {
                    _container = new GameObject("__ASSET_CONTAINER__").transform;
                    _container.SetParent(transform, false);
                    _container.gameObject.layer = gameObject.layer;
                }
                return _container;
            }
        }

        protected virtual void OnEnable()
        {
            Invalidate(InvalidateType.All);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ClearChildren();
        }

        protected virtual void ClearChildren()
        {
            if (_container) _container.RemoveAllChildrent();
        }
    }
}
