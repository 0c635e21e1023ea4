/*
 * Lets a component be ticked by the nearest SceneTicker_Dll among its parents while enabled;
 * without one, nothing ticks it.
 */
using pure.scene;
using pure.ticker;
using UnityEngine;

namespace game.mono.mono
{
    public abstract class TickableMono : MonoBehaviour, ITicker
    {
        private SimpleTicker_Dll _manager;

        protected virtual void OnEnable()
        {
            AddToManager();
        }

        public virtual void Tick(double now)
        {
        }

        protected virtual void OnDisable()
        {
            RemoveFromManager();
        }

        protected void AddToManager()
        {
            if (!_manager) {
                _manager = GetComponentInParent<SceneTicker_Dll>();
            }

            if (_manager) {
                _manager.Add(this);
            }
        }

        protected void RemoveFromManager()
        {
            if (_manager) _manager.Remove(this);
            // Clearing the cached ticker makes the next enable look up the parent again, so a
            // reparented object joins its new ticker.
            _manager = null;
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
