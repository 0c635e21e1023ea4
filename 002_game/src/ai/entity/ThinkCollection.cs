/*
 * Picks and runs a personality tree for a think phase, at most once every 0.3 to 0.5 seconds.
 * Trees come from two sources: buffs added through Add, which take priority, and a table filled by
 * Set or Change. Tick collects broadcast messages into a buffer while the entity is active. Think
 * passes that buffer to the tree in a ThinkVO and empties it afterwards. Exit returns the pooled
 * table and list.
 */
using System.Collections.Generic;
using game.ai.auxliliary;
using game.ai.personality;
using game.ai.personality.actions;
using game.ai.personality.message;
using game.ai.personality.task;
using game.mono.data;
using pure.database.structure;
using pure.entity.interfaces;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;
using pure.stateMachine.interfaces;

namespace game.ai.entity {

    public class ThinkCollection : IAuxInternalTick {
        private List<AuxBuff_ThinkTree> _buffs = ListPool<AuxBuff_ThinkTree>.Get();
        private Dictionary<ThinkPhase, SourceThink> _hash;
        private readonly object _root = new object();

        private double _thinkTime;
        private IModelEntity _entity;
        private readonly SimpleList<MessageEvent> _infos = new SimpleList<MessageEvent>();

        /// <summary>
        /// An empty or null list empties the table but keeps the pooled dictionary. Entries with a
        /// false source are skipped, and Dictionary.Add throws on a duplicate phase.
        /// </summary>
        public void Set(SourceThink[] list) {
            lock (_root) {
                if (list == null || list.Length == 0) {
                    if(_hash != null)
                        _hash.Clear();
                    return;
                }
                if (_hash == null) {
                    _hash = DictionaryPool<ThinkPhase, SourceThink>.Get();
                } else {
                    _hash.Clear();
                }
                for (var c = 0; c < list.Length; c++) {
                    if(list[c].source)
                        _hash.Add(list[c].mode, list[c]);
                }
            }
        }

        /// <summary>
        /// Does nothing until Set has created the table. An existing phase has its source reset in
        /// place, and a new phase gets a fresh entry.
        /// </summary>
        public void Change(ThinkPhase phase, Component data) {
            lock (_root) {
                if(_hash == null)
                    return;
                SourceThink temp;
                if (_hash.TryGetValue(phase, out temp)) {
                    temp.ResetSource(data);
                } else {
                    temp = new SourceThink {
                        mode = phase,
                        source = data,
                    };
                    _hash.Add(phase, temp);
                }
            }
        }

        public bool Contains(ThinkPhase phase) {
            lock (_root) {
                return _hash != null && _hash.ContainsKey(phase);
            }
        }

        /// <summary>
        /// Clears the throttle so the next Think call runs immediately.
        /// </summary>
        public void Reset() {
            _thinkTime = 0;
        }

        public void Add(AuxBuff_ThinkTree aux) {
            _buffs.Add(aux);
        }

        public bool Remove(AuxBuff_ThinkTree aux) {
            return _buffs.Remove(aux);
        }

        public NpcTask Think(ThinkPhase phase, double now) {
            lock (_root) {
                if (now < _thinkTime) return null;
                // The next allowed time is pushed forward even if no tree is found. For example,
                // at now = 10 with nextRandom 0.5 the delay is 0.4, so Think returns null until
                // 10.4.
                _thinkTime = (now + Mathf.Lerp(0.3f, 0.5f, _entity.nextRandom));
                PersonalityRoot root;
                if (!get_thinker(phase, out root)) {
                    return null;
                }
                var vo = new ThinkVO {
                    self = _entity,
                    now = now,
                    messages = _infos
                };
                try {
                    return root.Update(ref vo);
                }
                finally {
                    // Messages are used once: they are cleared after the tree runs, even if it
                    // throws.
                    _infos.Clear();
                }
            }
        }

        private bool get_thinker(ThinkPhase phase, out PersonalityRoot val) {
            val = null;
            SourceThink temp;
            // The first buff with a matching phase wins, in the order buffs were added. Only if
            // none match is the table consulted.
            for (var i = 0; i < _buffs.Count; i++) {
                if (phase == _buffs[i].phase) { 
                     val = _buffs[i].tree;
                    return true;
                }
            }
            if (_hash != null && _hash.TryGetValue(phase, out temp)) {
                val = temp.root;
                return true;
            }
            return false;
        }

        public void Tick(double now) {
            lock (_root) {
                // With an empty table no messages are collected, even when buff trees exist.
                if (_hash == null || _hash.Count == 0)
                    return;
                // Dead, returning (Back) or inactive entities discard messages instead of
                // collecting them, so stale messages don't reach the next Think.
                if (_entity.mode != ActionMode.Dead && _entity.mode != ActionMode.Back && _entity.mode != ActionMode.InActivate) {
                    MessageManager.PushAllTo(_infos);
                } else {
                    _infos.Clear();
                }
            }
        }

        public void SetEntity(IEntity entity) {
            _entity = (IModelEntity)entity;
        }

        public void Enter() {}

        public void Exit() {
            lock (_root) {
                if (_hash != null) {
                    DictionaryPool<ThinkPhase, SourceThink>.Release(_hash);
                    _hash = null;
                }
                if (_buffs != null) {
                    ListPool<AuxBuff_ThinkTree>.Release(_buffs);
                    _buffs = null;
                }
            }
        }
    }
}
