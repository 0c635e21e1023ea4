/*
 * Resolves an entity's numeric properties by id. Get first asks the temporary property buffs in
 * the order they were added, and the first buff holding the id wins. Otherwise it uses a cache,
 * which is filled from the Lua bridge the first time an id is asked for. Values coming from buffs
 * are never cached, so removing a buff shows the underlying value again. Clear empties the cache
 * so later reads fetch again. Every method except Set(entity) takes the same lock.
 */
using System.Collections.Generic;
using game.ai.auxliliary;
using game.ai.personality;
using game.lua;
using pure.database.structure;
using pure.stateMachine.interfaces;

namespace game.ai.entity {

    public class PropertyCollection {
        private readonly HashMap<int, float> _cache = new HashMap<int, float>();
        private readonly object _root = new object();
        private readonly List<AuxBuff_Properites> _tempProperites = new List<AuxBuff_Properites>();
        private IModelEntity _entity;

        internal PropertyCollection Set(IModelEntity val) {
            _entity = val;
            return this;
        }

        internal void Add(AuxBuff_Properites buff) {
            lock (_root) {
                _tempProperites.Add(buff);
            }
        }

        internal void Remove(AuxBuff_Properites buff) {
            lock (_root) {
                _tempProperites.Remove(buff);
            }
        }

        public float Get(int id) {
            lock (_root) {
                for (var i = 0; i < _tempProperites.Count; i++) {
                    float temp;
                    if (_tempProperites[i].TryGet(id, out temp)) {
                        return temp;
                    }
                }
                float val;
                // Without an entity, an id missing from the cache is neither fetched nor cached.
                if (!_cache.TryGet(id, out val) && _entity != null) {
                    val = BridgeCallLua.GetProperty(_entity.id, id);
                    _cache.Add(id, val);
                }
                return val;
            }
        }

        /// <summary>
        /// Writes the cache directly; a buff holding the same id still takes priority in Get.
        /// </summary>
        public void Set(int id, float val) {
            lock (_root) {
                _cache[id] = val;
            }
        }

        public void Set(IList<NpcPropertyUnit> units) {
            lock (_root) {
                for (var c = 0; c < units.Count; c++) {
                    var unit = units[c];
                    _cache[unit.field] = unit.value;
                }
            }
        }

        public void Clear() {
            lock (_root) {
                _cache.Clear();
            }
        }
    }
}
