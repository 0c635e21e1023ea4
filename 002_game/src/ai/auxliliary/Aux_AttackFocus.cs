/*
 * Shows a pooled effect object on this entity while the scene's followed entity has this entity's
 * id in its HostFocus target slot, and returns the object to the pool otherwise. Each tick
 * rechecks the focus, creates or releases the object through set_active, and moves the object onto
 * the entity. Exit releases the object and raises a flag, so later ticks only release and never
 * re-create the object until Enter clears the flag.
 */
using game.ai.entity;
using game.manager;
using game.physic;
using pure.entity.interfaces;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.auxliliary {
    public class Aux_AttackFocus : IAuxInternalTick {
        private IModelEntity _entity;
        private long _me;
        private bool _active;

        /// <summary>
        /// Public form of set_active with the same steps and the same no-op when the value is
        /// unchanged.
        /// </summary>
        public bool activated {
            get => _active;
            set {
                if (_active == value) return;
                _active = value;
                if (!_active && _self) {
                    GameObjectPool.Back(_self.gameObject);
                    _self = null;
                }
                else if (_active && !_self) {
                    var obj = GameObjectPool.Get(_prefab, LifeMode.SceneLife);
                    _self = obj.transform;
                    GameObjectUtils.SetActive(obj, true);
                    var bld = obj.GetComponent<FxBulletPrefab_Dll>();
                    if (bld) bld.Play();
                    _self.SetParent(SceneCenter.rootTransform);
                }
            }
        }

        private bool _exit;

        void IAuxiliary.SetEntity(IEntity val) {
            _entity = (IModelEntity) val;
            // The id is cached so each tick can compare it directly with the followed entity's
            // focus slot.
            _me = _entity.id;
        }

        void IAuxiliary.Enter() {
            _exit = false;
        }

        void ITicker.Tick(double now) {
            if (_exit) {
                do_exit();
                return;
            }

            var host = SceneCenter.followTarget as IModelEntity;
            // Focus holds only when the follow target is a model entity and its HostFocus slot
            // equals this entity's id; any other follow target counts as unfocused.
            set_active(host != null && host.targets.GetSlot(TargetType.HostFocus) == _me);
            if (_self) {
                _self.position = _entity.position;
            }
        }

        private void do_exit() {
            if (_self) {
                GameObjectPool.Back(_self.gameObject);
                _self = null;
            }
        }

        void IAuxiliary.Exit() {
            do_exit();
            _exit = true;
        }

        /// <summary>
        /// Supplied by the constructor and taken from the pool with scene lifetime each time focus
        /// turns on.
        /// </summary>
        private readonly GameObject _prefab;
        private Transform _self;
        /// <summary>
        /// Acts only on a change of value. Turning on takes an instance from the pool, activates
        /// it, plays its FxBulletPrefab_Dll component when there is one, and parents it under the
        /// scene root. Turning off returns the instance to the pool.
        /// </summary>
        private void set_active(bool value) {
            if (_active == value) return;
            _active = value;
            if (!_active && _self) {
                GameObjectPool.Back(_self.gameObject);
                _self = null;
            }
            else if (_active && !_self) {
                var obj = GameObjectPool.Get(_prefab, LifeMode.SceneLife);
                _self = obj.transform;
                GameObjectUtils.SetActive(obj, true);
                var bld = obj.GetComponent<FxBulletPrefab_Dll>();
                if (bld) bld.Play();
                _self.SetParent(SceneCenter.rootTransform);
            }
        }

        public Aux_AttackFocus(GameObject prefab) {
            _prefab = prefab;
        }
    }
}
