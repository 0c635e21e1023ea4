/*
 * Draws footprint trails under the entity. Each added prefab gets one pooled FootPrint_Dll
 * instance parented to the scene root, and Tick feeds it the entity's position and yaw while its
 * usage count is above zero. When the count drops to zero the trail stops, and its slot stays
 * until the trail has no prints left, then is removed. Exit stops all trails at once.
 */
using System.Collections.Generic;
using game.manager;
using game.mono.fx;
using pure.assetdb;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.entity.foot
{
    public class Aux_FootPrintRender : IAuxInternalTick
    {
        private IModelEntity _entity;

        /// <summary>
        /// The same prefab returns the same slot and shares its usage count; a new slot creates its
        /// trail instance right away in its constructor.
        /// </summary>
        public IRefCounter Add(GameObject prefab)
        {
            for (var i = 0; i < _slots.Count; i++)
            {
                if (_slots[i].prefab == prefab)
                {
                    return _slots[i];
                }
            }
            var slot = new foot_slot(prefab);
            _slots.Add(slot);
            return slot;
        }

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = entity as IModelEntity;
        }

        void IAuxiliary.Enter()
        {
        }

        void IAuxiliary.Exit()
        {
            foreach (var slot in _slots)
            {
                slot.Stop();
            }
            _slots.Clear();
        }

        void ITicker.Tick(double now)
        {
            // Iterates backwards so that RemoveAt does not skip entries.
            for (var i = _slots.Count - 1; i >= 0; i--)
            {
                if (!_slots[i].MoveNext(now, _entity))
                {
                    _slots[i].Stop();
                    _slots.RemoveAt(i);
                }
            }
        }

        private class foot_slot : IRefCounter
        {
            internal GameObject prefab { get; private set; }

            internal foot_slot(GameObject go)
            {
                prefab = go;
                // Expects the prefab to carry a FootPrint_Dll component; the trail starts running
                // before any Use.
                var instance = GameObjectPool.Get(go, LifeMode.SceneLife);
                instance.transform.SetParent(SceneCenter.rootTransform);
                GameObjectUtils.SetActive(instance, true);

                _foot = instance.GetComponent<FootPrint_Dll>();
                _foot.running = true;
            }

            private FootPrint_Dll _foot;
            private int _usage;

            internal bool MoveNext(double now, IModelEntity self)
            {
                // A destroyed or stopped component ends the slot.
                if (!_foot) return false;
                
                // With no users the trail stops taking points, so a slot that is not used before
                // its first Tick stops at once.
                if (_usage == 0)
                {
                    _foot.running = false;
                }
                else
                {
                    _foot.AddPoint(now, self.position, self.orientation);
                }

                // Kept while the trail runs or still shows prints; a trail stopped here stays
                // stopped even if Use is called again.
                return _foot.running || !_foot.Empty();
            }

            internal void Stop()
            {
                if (_foot)
                {
                    _foot.running = false;
                }
                // Dropping the reference makes later MoveNext calls return false.
                _foot = null;
            }

            void IRefCounter.Use()
            {
                _usage++;
            }

            void IRefCounter.Release()
            {
                _usage--;
            }
        }

        private readonly List<foot_slot> _slots = new List<foot_slot>();
    }
}
