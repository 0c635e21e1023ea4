/*
 * Draws scratch marks under the entity. Each added prefab gets one pooled Scratch_Dll instance,
 * and Tick feeds it the entity's position and yaw while its usage count is above zero. A slot is
 * removed as soon as its mark stops running or holds no points, so marks end on the first Tick
 * after the last Release.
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
    public class Aux_ScratchRenderer : IAuxInternalTick
    {
        private IModelEntity _entity;

        /// <summary>
        /// Reuses the slot already made for the same prefab, so callers share one usage count.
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
            // Stops each slot before clearing, so no instance keeps running after Exit.
            _slots.Clear();
        }

        void ITicker.Tick(double now)
        {
            for (var i = _slots.Count - 1; i >= 0; i--)
            {
                if (!_slots[i].MoveNext(now, _entity))
                {
                    _slots[i].Stop();
                    // Walks backwards so that removal does not skip the next slot.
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
                var instance = GameObjectPool.Get(go, LifeMode.SceneLife);
                instance.transform.SetParent(SceneCenter.rootTransform);
                GameObjectUtils.SetActive(instance, true);

                // Expects the prefab to carry a Scratch_Dll component; it starts running at once.
                _foot = instance.GetComponent<Scratch_Dll>();
                _foot.running = true;
            }

            private Scratch_Dll _foot;
            private int _usage;

            internal bool MoveNext(double now, IModelEntity self)
            {
                if (!_foot) return false;
                
                if (_usage == 0)
                {
                    _foot.running = false;
                }
                else
                {
                    _foot.AddPoint(now, self.position, self.orientation);
                }

                // Both conditions must hold, so a slot whose count reaches zero sets running to
                // false and is removed on this same Tick.
                return _foot.running && !_foot.Empty();
            }

            internal void Stop()
            {
                if (_foot)
                {
                    _foot.running = false;
                }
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
